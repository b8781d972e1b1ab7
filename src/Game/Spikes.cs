/*
 * Spike tiles that hurt the Girl through a box test instead of physics. Create stores the tile,
 * shifts the position and picks a box size for that tile. Update, called each frame, checks both
 * the Girl and the rope hook against that box. No body or geom is ever built here, so GetBody
 * returns null and Dispose has nothing to free.
 */
using Unicorn.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Unicorn.Game
{
    class Spikes : MapEntity
    {
        Body Body = null;
        Geom Geom = null;
        int Tile;
        /// <summary>
        /// Box size and shifted position are chosen in Create and read in every Update.
        /// </summary>
        int Width;
        int Height;
        Vector2 position;

        public Body GetBody
        {
            get
            {
                return Body;
            }
        }
        public int Create(PhysicsSimulator sim, Vector2 Position, int tile)
        {

            Tile = tile;
            // Tiles pair up with the same offsets and size: 1 and 35, 2 and 38, 4 and 42. Tiles 3
            // and 29 differ only in width, 54 against 64. Any other tile keeps width and height at
            // 0 and its position unshifted.
            switch (Tile)
            {
                case 1:
                    Position.X -= 10;
                    Position.Y += 10;
                    Width = 15;
                    Height = 50;

                    break;
                case 2:
                    Position.Y -= 10;
                    Position.X += 25;
                    Width = 36;
                    Height = 20;


                    break;
                case 3:
                    Position.Y += 30;
                    Position.X += 10;

                    Width = 54;
                    Height = 20;
                    break;
                case 4:
                    Position.X += 30;
                    Position.Y += 10;
                    Width = 24;
                    Height = 50;
                    break;
                case 29:
                    Position.Y += 30;
                    Position.X += 10;

                    Width = 64;
                    Height = 20;

                    break;
                case 35:
                    Position.X -= 10;
                    Position.Y += 10;
                    Width = 15;
                    Height = 50;
                    break;
                case 38:
                    Position.Y -= 10;
                    Position.X += 25;
                    Width = 36;
                    Height = 20;


                    break;
                case 42:
                    Position.X += 30;
                    Position.Y += 10;
                    Width = 24;
                    Height = 50;
                    break;

            }
            position = Position;
            return Tile;
        }
        public void Draw(SpriteBatch spriteBatch)
        {

        }
        public void Update()
        {
            // Both boxes use the spike's Width and Height, so the hit window spans Width on each
            // side of position. For tile 3, with width 54, the girl's X must lie within 54 of it.
            // Invincibility skips the whole hit.
            if (position.X + Width >= Girl.Body.Position.X && position.X <= Girl.Body.Position.X + Width && position.Y + Height >= Girl.Body.Position.Y && position.Y <= Girl.Body.Position.Y + Height && !Girl.Invincible)
            {
                // After the damage, the girl's state is set to 2, both obstruction flags and
                // Jumping are cleared, gravity is turned back on and Iced is set.
                Girl.Damage();
                Girl.State = 2;
                Girl.Obstructed = false;
                Girl.Obstructed2 = false;
                Girl.Body.IgnoreGravity = false;
                Girl.Jumping = false;
                Girl.Iced = true;

                // The push is 4000 along one axis, chosen by tile: 1 and 35 along +X, 4 and 42
                // along -X, 2 and 38 along +Y, 3 and 29 along -Y.
                switch (Tile)
                {
                    case 1:
                        Girl.Body.ApplyForce(Vector2.UnitX * 4000);
                        break;
                    case 2:
                        Girl.Body.ApplyForce(Vector2.UnitY * 4000);
                        break;
                    case 3:
                        Girl.Body.ApplyForce(Vector2.UnitY * -4000);
                        break;
                    case 4:
                        Girl.Body.ApplyForce(Vector2.UnitX * -4000);
                        break;
                    case 29:
                        Girl.Body.ApplyForce(Vector2.UnitY * -4000);
                        break;
                    case 35:
                        Girl.Body.ApplyForce(Vector2.UnitX * 4000);
                        break;
                    case 38:
                        Girl.Body.ApplyForce(Vector2.UnitY * 4000);
                        break;
                    case 42:
                        Girl.Body.ApplyForce(Vector2.UnitX * -4000);
                        break;

                }
            }

           
            // The same window test, run against the rope's hook body, ends the rope. The null
            // check covers the time when no hook exists.
            if (Rope.HookBody != null && position.X + Width >= Rope.HookBody.Position.X && position.X <= Rope.HookBody.Position.X + Width && position.Y + Height >= Rope.HookBody.Position.Y && position.Y <= Rope.HookBody.Position.Y + Height)
            {
                Girl.Rope.End(1);
            }
        }

        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {
            if (g1.CollisionGroup == (int)EntityCollisionGroup.Rope || g2.CollisionGroup == (int)EntityCollisionGroup.Rope)
            {
                Girl.Rope.End(1);

            }
            return false;
        }
        public void Dispose()
        {

        }
    }
}
