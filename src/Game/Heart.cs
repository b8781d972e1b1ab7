/*
 * A heart pickup that restores one hit point when the girl reaches it. Create builds a static
 * physics body whose contact callback returns false, so the body never pushes anything. Update
 * tests overlap manually against the girl's body position. On pickup, it disposes the body, which
 * stops both drawing and later pickups.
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
    class Heart : MapEntity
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

        /// <summary>
        /// The texture is shared by every heart and loaded only by the first Create.
        /// </summary>
        public static Texture2D Image;
        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {

            if (Image == null)
            {
                Image = SceneManager.Content.Load<Texture2D>("UI\\interface_heart_full");

            }
            switch (Tile)
            {
                case 17:
                    // Tile 17 gets a tile-sized body and a 60-by-60 collision box. The same 60 is
                    // used for the overlap test in Update.
                    this.Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 2);
                    this.Geom = GeomFactory.Instance.CreateRectangleGeom(sim, this.Body, 60 ,60);

                    Width = 60;
                    Height = 60;
                    break;
            }
            this.Geom.CollisionGroup = 5;
            this.Body.Position = Position;
            this.Body.IsStatic = true;
            // Farseer cancels the contact when a Collision handler returns false, so the girl
            // passes through the heart.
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
            // The girl counts as touching when her X lies within Width on either side of the
            // heart. For a heart at X 300, that is 240 to 360, and Y is tested the same way with
            // Height.
            if (!this.Body.IsDisposed && this.Body.Position.X + Width >= Girl.Body.Position.X && this.Body.Position.X <= Girl.Body.Position.X + Width)
            {
                if (this.Body.Position.Y + Height >= Girl.Body.Position.Y && this.Body.Position.Y <= Girl.Body.Position.Y + Height)
                {
                    // HP is raised only while it is below HP_Max. The heart is consumed even when
                    // health is already full.
                    if (Girl.HP < Girl.HP_Max)
                    {
                        Girl.HP+=1;
                    }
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
