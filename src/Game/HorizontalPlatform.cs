/*
 * A moving platform, tile 23. Its body is static, but each Update moves it one pixel along X and
 * turns it around after 337 frames. When Farseer reports a contact with the player, the platform
 * records this. For the next three updates it carries her along by the same step. The texture is
 * static and loaded once for all platforms.
 */
using Unicorn.Engine;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

namespace Unicorn.Game
{
    class HorizontalPlatform : MapEntity
    {
        /// <summary>
        /// Starting at 168 makes the first leg 169 pixels to the right. After that the platform
        /// swings 337 pixels each way, so it moves between about start - 168 and start + 169.
        /// </summary>
        int Distance = 168;
        int Direction = 1;
        public static Texture2D Image;
        Body Body;
        Geom Geom;
        /// <summary>
        /// Attached is never cleared; Delay alone limits how long the player is carried.
        /// </summary>
        bool Attached;
        int Delay;
        int tile;
        Vector2 position;
        public Body GetBody
        {
            get { return Body; }
        }
        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {
            if (Image == null)
            {
                Image = SceneManager.Content.Load<Texture2D>("levels\\platformz");
            }
            switch (Tile)
            {
                case 23:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 2f);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, 54, 10);
                    // The geometry is shifted 10 pixels up and 10 pixels left of the tile
                    // position.
                    Position.Y -= 10;
                    Position.X -= 10;
                    break;

            }
            Body.Position = Position;
            Body.IsStatic = true;
            tile = Tile;
            position = Position;
            Geom.Collision += new Geom.CollisionEventHandler(onCollide);
            return Tile;
        }
        public void Draw (SpriteBatch spriteBatch)
        {
            if (!Body.IsDisposed)
            {
                // The texture is centred on the geometry using an origin at half its size.
                spriteBatch.Draw(Image, Geom.Position, null, Color.White, 0f,
                    new Vector2(Image.Width / 2, Image.Height / 2),
                    1f, SpriteEffects.None, 0f);
            }
        }
        public void Update()
        {
            Body.Position += Vector2.UnitX * Direction;
            Distance++;
            if (Distance > 336)
            {
                Direction = -Direction;
                Distance = 0;
            }
            // The player is carried for at most 3 updates after the last contact; each new contact
            // resets Delay, so standing on the platform keeps her riding.
            if (Attached && Delay < 3)
            {
                Girl.Body.Position += Vector2.UnitX * Direction;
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
            // Returning true keeps the contact, so the player can stand on the platform.
            return true;
        }
        public void Dispose()
        {
            // This guards against disposing twice; Draw checks the same flag.
            if (!Body.IsDisposed)
            {
                this.Body.Dispose();
            }
        }
    }
}
