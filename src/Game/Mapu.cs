/*
 * A map pickup that records the current world and level as having their map found. Create builds a
 * static, non-colliding physics body that shares one texture with all other map pickups. Update
 * does a manual overlap test against the girl, and on contact reports to LevelSelect and disposes
 * the body. The disposed body hides the pickup and prevents a second report.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using Unicorn.Engine;

namespace Unicorn.Game
{
    class Mapu : MapEntity
    {
        #region Properties

        private Body Body;
        public Body GetBody
        {
            get { return this.Body; }
        }

        private Geom Geom;

        private int Width;
        private int Height;

        #endregion

        #region Methods

        public static Texture2D Image;
        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {

            // The texture is loaded once and shared by every instance.
            if (Image == null)
            {
                Image = SceneManager.Content.Load<Texture2D>("levels\\map");

            }
            switch (Tile)
            {
                case 15:
                    this.Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 2);
                    // Tile 15 uses a 32-by-66 box, and Width and Height mirror it for the overlap
                    // test.
                    this.Geom = GeomFactory.Instance.CreateRectangleGeom(sim, this.Body, 32, 66);

                    Width = 32;
                    Height = 66;
                    break;
            }
            this.Geom.CollisionGroup = 5;
            this.Body.Position = Position;
            this.Body.IsStatic = true;
            this.Geom.Collision += onCollide;
            return Tile;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!this.Body.IsDisposed)
            {
                spriteBatch.Draw(Image, this.Geom.Position, null, Color.White, 0.0f, new Vector2(Image.Width / 2, Image.Height / 2), 1, SpriteEffects.None, 0);
            }
        }


        public void Update()
        {
            // Overlap means the girl's X is within 32 pixels of the body's X and her Y is within
            // 66 pixels. For example, a body at X 100 accepts girl X 68 to 132.
            if (!this.Body.IsDisposed && this.Body.Position.X + Width >= Girl.Body.Position.X && this.Body.Position.X <= Girl.Body.Position.X + Width)
            {
                if (this.Body.Position.Y + Height >= Girl.Body.Position.Y && this.Body.Position.Y <= Girl.Body.Position.Y + Height)
                {
                    // The world and level come from Map's current values, so the pickup marks
                    // whichever level is loaded.
                    LevelSelect.SetMapFound(Map.World, Map.Level);
                    this.Dispose();
                }
            }

        }
        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {
            return false;
        }

        /// <summary>
        /// Disposing the body is what sets IsDisposed, which Draw and Update both check.
        /// </summary>
        public void Dispose()
        {
            this.Body.Dispose();
        }


        #endregion
    }
}
