/*
 * Static walls placed from map tiles that end the rope on contact. Create builds a body for each
 * wall tile, fits a strip-shaped geom to one side of the tile and places it. onCollide ends the
 * rope whenever a Rope-group geom touches it. It returns true, so the wall still collides with
 * whatever hits it.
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
    class UnicornWall : MapEntity
    {
        Body Body = null;
        Geom Geom = null;
        Vector2 position;

        public Body GetBody
        {
            get
            {
                return Body;
            }
        }
        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {

            // The body is tile-sized with mass 1, but the geom is a strip. Tiles 9 and 43 get 84
            // by 25 raised 25, tile 10 gets 84 by 20 lowered 30, and the 27 by 80 strip moves left
            // 27 for tile 12 or right 35 for tiles 13 and 32.
            switch (Tile)
            {
                case 9:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 1);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, 84, 25, Vector2.Zero, 0, 0);
                    Position.Y -= 25;
                    break;
                case 10:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 1);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, 84, 20, Vector2.Zero, 0, 0);
                    Position.Y += 30;
                    break;
                case 12:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 1);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, 27, 80, Vector2.Zero, 0, 0);
                    Position.X -= 27;
                    break;
                case 13:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 1);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, 27, 80, Vector2.Zero, 0, 0);
                    Position.X += 35;
                    break;
                case 43:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 1);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, 84, 25, Vector2.Zero, 0, 0);
                    Position.Y -= 25;
                    break;
                case 32:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 1);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, 27, 80, Vector2.Zero, 0, 0);
                    Position.X += 35;
                    break;
                case 11:
                    break;

            }
            // A built wall becomes static, joins the Wall collision group and gets onCollide as
            // its handler. Its position is set after the offsets above have been applied.
            Body.IsStatic = true;
            position = Position;
            Geom.CollisionGroup = (int)EntityCollisionGroup.Wall;
            Body.Position = Position;
            Geom.Collision = onCollide;
            return Tile;
        }
        public void Draw(SpriteBatch spriteBatch)
        {

        }
        public void Update()
        {


        }
        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {

            // Either geom may be the rope, so both are checked, and Girl.Rope.End(1) runs on each
            // such contact.
            if (g1.CollisionGroup == (int)EntityCollisionGroup.Rope || g2.CollisionGroup == (int)EntityCollisionGroup.Rope)
            {
                Girl.Rope.End(1);

            }

            return true;
        }
        public void Dispose()
        {

        }
    }
}
