/*
 * A marker tile that only sets Map.StartPoint to its position when created. It has no body, so
 * GetBody returns null, and its other members do nothing. MenuTransition sends the player back to
 * Map.StartPoint after a death, unless a checkpoint has replaced it.
 */
using Unicorn.Engine;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

namespace Unicorn.Game
{
    class StartPoint : MapEntity
    {
        public Body GetBody
        {
            get { return null; }
        }
        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {
            Map.StartPoint = Position;
            return Tile;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
        }
        public void Update()
        {
        }
        public void Dispose()
        {
        }
       
       

    }
}
