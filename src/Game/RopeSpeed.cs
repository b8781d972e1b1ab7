/*
 * A speed pickup for the rope. When the girl reaches it, it switches on the shared Rope.Powerup
 * flag. Create builds a static body whose contact callback returns false, so physics never blocks
 * her. Update checks a bounding overlap each frame. After pickup the body is disposed, which hides
 * the item and stops it firing again.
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
    class RopeSpeed : MapEntity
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

            // The static texture is loaded on the first Create only, and every RopeSpeed draws it.
            if (Image == null)
            {
                Image = SceneManager.Content.Load<Texture2D>("levels\\speed");

            }
            switch (Tile)
            {
                case 18:
                    this.Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 2);
                    // Tile 18 gets a 58-by-45 collision box. Width and Height copy it for the
                    // manual overlap test.
                    this.Geom = GeomFactory.Instance.CreateRectangleGeom(sim, this.Body, 58,45);

                    Width = 58;
                    Height = 45;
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
                // The sprite is centred on the geometry's position by using half the texture size
                // as the origin.
                spriteBatch.Draw(Image, this.Geom.Position, null, Color.White, 0.0f, new Vector2(Image.Width / 2, Image.Height / 2), 1, SpriteEffects.None, 0);
            }
        }


        public void Update()
        {
            // With Width 58, a pickup at X 200 triggers for girl X 142 to 258. Y is checked the
            // same way with Height 45.
            if (!this.Body.IsDisposed && this.Body.Position.X + Width >= Girl.Body.Position.X && this.Body.Position.X <= Girl.Body.Position.X + Width)
            {
                if (this.Body.Position.Y + Height >= Girl.Body.Position.Y && this.Body.Position.Y <= Girl.Body.Position.Y + Height)
                {
                    // Rope.Powerup is static, so the effect applies to the rope as a whole, not to
                    // one instance.
                    Rope.Powerup = true;
                    this.Dispose();
                }
            }

        }
        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {
            return false;
        }

        public void Dispose()
        {
            this.Body.Dispose();
        }


        #endregion
    }
}
