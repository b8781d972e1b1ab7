/*
 * A map platform moves up and down 1 unit per update and reverses after a fixed count of updates.
 * It nudges the girl along with it for a few updates after she touches it. Create must run first
 * to build the static body. The collision callback sets Attached and resets Delay, and Update
 * reads both.
 */
using Unicorn.Engine;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;

namespace Unicorn.Game
{
    class VerticalPlatform : MapEntity
    {
        public static Texture2D Image;
        public Body GetBody
        {
            get { return Body; }
        }

        Body Body;
        Geom Geom;
        bool Attached = false;

        /// <summary>
        /// Starts at half the 336 threshold, so the first leg lasts 169 updates and later legs 337,
        /// centring travel on the spawn point.
        /// </summary>
        int Distance = 2 * 84;
        int Direction = 1;
        int Delay = 0;

        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {

            if (Image == null)
            {
                Image = SceneManager.Content.Load<Texture2D>("levels\\platformz");
            }

            // Only tile 24's sibling, tile 22, builds a body here: tile-sized, with a 54 by 10
            // collision box moved 10 units up and left.
            switch (Tile) 
            {
                case (22):
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 2f); //Body Size
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, 54, 10); //Collision Size    
                    Position.Y -= 10;
                    Position.X -= 10;
                    break;
            }
             
            Body.Position = Position;
            // Static so gravity ignores it; Update moves it by assigning Position directly.
            Body.IsStatic = true;

            tile = Tile;
            position = Position;
            
            Geom.Collision = new Geom.CollisionEventHandler(onCollide);
            return Tile;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!Body.IsDisposed)
            {
                spriteBatch.Draw(Image, Geom.Position, null, Color.White, 0f, new Vector2(Image.Width / 2, Image.Height / 2), 1f, SpriteEffects.None, 0f);
            }
        }

        public void Update()
        {
            Body.Position += Vector2.UnitY * Direction;

            Distance++;

            if (Distance > 4 * 84) 
            {
                Direction = -Direction;
                Distance = 0;
            }

            // Attached is never cleared, so each touch resets Delay and the girl is carried for up
            // to 3 more updates.
            if (Attached && Delay < 3)
            {
               Girl.Body.Position += Vector2.UnitY * Direction;
               Delay++;
            }
        }

        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {
            if (g1 == Girl.Geom || g2 == Girl.Geom)
            {
                Attached = true;
                Delay = 0;
            }

            // Always returns true so the platform keeps supporting the girl.
            return true;
        }

        Vector2 position = Vector2.Zero;

        int tile = 0;

        public void Dispose()
        {
            // The guard lets Dispose run again safely after disposal; Draw checks the same flag.
            if (!Body.IsDisposed)
            {
                Body.Dispose();
            }
        }
    }
}
