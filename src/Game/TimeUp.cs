/*
 * A time pickup that adds 20 to Girl.Time when the girl reaches it. Create sets up a static body
 * whose contact callback returns false, so it never blocks movement. Update compares positions by
 * hand each frame. On pickup the body is disposed, which hides the item and stops the bonus being
 * granted again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using Unicorn.Engine;

namespace Unicorn.Game
{
    class TimeUp : MapEntity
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

            // The texture is static, loaded once by the first instance and shared by all the
            // others.
            if (Image == null)
            {
                Image = SceneManager.Content.Load<Texture2D>("levels\\time");

            }
            switch (Tile)
            {
                case 19:
                    // Tile 19 uses a 51-by-50 box. Width and Height repeat those values for the
                    // manual overlap test.
                    this.Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 2);
                    this.Geom = GeomFactory.Instance.CreateRectangleGeom(sim, this.Body, 51,50);

                    Width = 51;
                    Height = 50;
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
            // A pickup at X 400 with Width 51 accepts girl X 349 to 451. Y is tested the same way
            // against Height 50.
            if (!this.Body.IsDisposed && this.Body.Position.X + Width >= Girl.Body.Position.X && this.Body.Position.X <= Girl.Body.Position.X + Width)
            {
                if (this.Body.Position.Y + Height >= Girl.Body.Position.Y && this.Body.Position.Y <= Girl.Body.Position.Y + Height)
                {
                    // Time is raised by 20 with no upper limit, unlike the HP_Max check that
                    // hearts use.
                    Girl.Time += 20;
                    this.Dispose();
                }
            }

        }
        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {
            return false;
        }

        /// <summary>
        /// After Dispose, Body.IsDisposed is true, so Draw skips the sprite and Update skips the
        /// check.
        /// </summary>
        public void Dispose()
        {
            this.Body.Dispose();
        }


        #endregion
    }
}
