/*
 * A static spring tile. Create builds a fixed rectangle body for tile 16. Each Update then tests
 * whether the player's body lies inside the spring's box. When it does and the player's State is
 * not 0, the spring throws her upward and clears her jump and obstruction flags. The collision
 * handler returns false, so the geometry never pushes anything physically.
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
    class Bounce : MapEntity
    {
        Body Body;
        Geom Geom;
        /// <summary>
        /// Width and Height are the half-extents of the box test in Update, not the size of the
        /// geometry.
        /// </summary>
        int Width;
        int Height;
        public Body GetBody
        {
            get { return Body; }
        }
        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {
            // Only tile 16 is handled, and Body and Geom are assigned only in that case.
            switch (Tile)
            {
                case 16:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 2f);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, 84, 20);
                    // This moves the body 40 pixels below the tile's position; for example, a tile
                    // at Y = 100 gets its body at Y = 140.
                    Position.Y += 40;
                    Width = 84;
                    Height = 40;

                    break;
                   
            }
            Geom.CollisionGroup = 5;
            Body.Position = Position;
            Body.IsStatic = true;
            Geom.Collision += new Geom.CollisionEventHandler(onCollide);

            return Tile;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
        }
        public void Update()
        {
            // This is a symmetric overlap test using the same Width and Height on both sides. For
            // example, with the spring at X = 200 and the player at X = 250, 284 >= 250 and 200 <=
            // 334, so the two overlap on X.
            if (Girl.State != 0 &&
                Body.Position.X + Width >= Girl.Body.Position.X &&
                Body.Position.X <= Girl.Body.Position.X + Width &&
                Body.Position.Y + Height >= Girl.Body.Position.Y &&
                Body.Position.Y <= Girl.Body.Position.Y + Height)
            {
                // Horizontal speed is kept; negative Y points up in screen coordinates.
                Girl.Body.LinearVelocity = new Vector2(Girl.Body.LinearVelocity.X, -500000);
                Girl.State = 2;
                Girl.Obstructed = false;
                Girl.Obstructed2 = false;
                Girl.Body.IgnoreGravity = false;
                Girl.Jumping = false;
            }
        }
        /// <summary>
        /// Returning false makes Farseer discard the contact, so the player passes through and only
        /// Update's box test reacts.
        /// </summary>
        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {
            return false;
        }
        
        public void Dispose()
        {
            this.Body.Dispose();
        }
    }
}
