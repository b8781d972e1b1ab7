/*
 * A map platform starts static and counts up while the girl or the rope hook touches it. Once the
 * count reaches 80, it slides down 4 units per update and carries the girl with it. The physics
 * simulator's collision callback sets the touch flags, and Update reads and clears them each
 * update. Create must run before Update, Draw or Dispose, because it builds the body and geometry.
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
    class FallingPlatform : MapEntity
    {

        public static Texture2D Image;

        

        public Body GetBody
        {
            get { return Body; }
        }

        Body Body;
        Geom Geom;
        bool Attached = false;
        bool Falling = false;
        bool GirlAttach = false;
        bool HookAttach = false;
        int Delay = 0;

        /// <summary>
        /// Returns the tile number unchanged; tile 24 gets a tile-sized body with a 54 by 10
        /// collision box, moved 10 units up and left.
        /// </summary>
        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {
            if (Image == null)
            {
                Image = SceneManager.Content.Load<Texture2D>("levels\\falling");
            }

            switch (Tile)
            {
                case (24):
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 2f); //Body Size
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, 54, 10); //Collision Size    
                    Position.Y -= 10;
                    Position.X -= 10;
                    break;
            }

            Body.Position = Position;
            // Static so gravity and contacts never move it; Update moves it by assigning Position
            // directly.
            Body.IsStatic = true;


            Geom.Collision = new Geom.CollisionEventHandler(onCollide);
            return Tile;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Image, Geom.Position, null, Color.White, 0f, new Vector2(Image.Width / 2, Image.Height / 2), 1f, SpriteEffects.None, 0f);
        }

        public void Update()
        {
            // Delay rises while touched and falls back while not, then freezes at 80, so falling
            // is permanent; e.g. touched for 50 updates then left for 20 gives 30.
            if (Attached && Delay < 1 * 80)
            {
                Delay++;
            }
            if (!Attached && Delay > 0 && Delay < 1 * 80)
            {
                Delay--;
            }
            if (Delay >= 1 * 80)
            {
                Falling = true;
                // Downward motion ends once Y reaches 90000.
                if (Body.Position.Y < 90000)
                {
                    Body.Position += Vector2.UnitY * 4; 

                    if (GirlAttach)
                    {
                        // The girl is shifted by the same 4 units so she rides down instead of
                        // being left behind.
                        Girl.Body.Position += Vector2.UnitY * 4; 
                    }

                } 
            }

            // A hook attached to this platform keeps it counted as touched even when the player
            // leaves.
            if (Rope.State != (int)Rope.RopeState.Attached || !HookAttach)
            {
                Attached = false;
            }

            // Cleared every update and set again only by a new girl contact, so she is carried
            // only while contacts keep arriving.
            GirlAttach = false;

            if (Rope.State == (int)Rope.RopeState.NotSpawned)
            {
                // The hook flag lasts until the rope is no longer spawned.
                HookAttach = false;
            }

        }

        /// <summary>
        /// Always returns true so the simulator keeps the contact and the platform still supports
        /// the girl or hook.
        /// </summary>
        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {
            if (g1 == Girl.Geom || g2 == Girl.Geom)
            {
                GirlAttach = true;
                Attached = true;
            }

            if (g1 ==Rope.HookGeom || g2 == Rope.HookGeom)
            {
                HookAttach = true;
                Attached = true;
            }


            return true;
        }        

        public void Dispose()
        {
            Body.Dispose();
        }
    }
}
