/*
 * Keeps the list of live entities and forwards Update to each in list order; SceneManager keeps
 * the player at index 0.
 */
using System.Collections.Generic;
using Unicorn.Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

namespace Unicorn.Engine
{
    class EntityManager
    {
        public List<Entity> Entities = new List<Entity>();
        public void Draw(Camera2D Camera, SpriteBatch Batch)
        {
            foreach (Entity e in Entities)
            {
            }
        }
        /// <summary>
        /// Entities must not be added or removed during this loop, since foreach over a List throws
        /// if it changes.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            foreach (Entity e in Entities)
                e.Update(gameTime); 
        }
    }
}
