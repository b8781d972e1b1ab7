/*
 * Declares an Enemies class whose only member is an empty constructor; it holds no fields or
 * state.
 */
using Unicorn.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Unicorn.Game
{
    class Enemies 
    {
        public Enemies()
        {
        }





    }
}
