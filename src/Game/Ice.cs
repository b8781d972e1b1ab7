/*
 * A static, tile-sized physics rectangle for ice tiles that makes the Girl icy. Create builds and
 * places the body. Update, called each frame, sets Girl.Iced when her position falls inside the
 * tile's box. The collision handler returns false, which in Farseer discards the contact, so the
 * ice never pushes anything back.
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
    class Ice : MapEntity
    {
        Body Body = null;
        Geom Geom = null;

        public Body GetBody
        {
            get
            {
                return Body;
            }
        }

        /// <summary>
        /// Only tiles 21 and 44 build a body and geom. Both get the same tile-sized shape and are
        /// raised 20 units, and the tile number is returned unchanged.
        /// </summary>
        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {

            switch (Tile)
            {
                case 21:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 2);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, Map.TileW, Map.TileH);
                    Position.Y -= 20;
                    break;
                case 44:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 2);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, Map.TileW, Map.TileH);
                    Position.Y -= 20;
                    break;
            }
            Geom.CollisionGroup = (int)EntityCollisionGroup.FrostTile;
            Body.Position = Position;
            Body.IsStatic = true;
            Geom.Collision = onCollide;
            return Tile;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
           
        }
        public void Update()
        {

            // The girl counts as a 30 by 30 box from her body position. Overlap on both axes sets
            // Iced, and nothing here clears it again.
            if (Body.Position.X + Map.TileW >= Girl.Body.Position.X && Body.Position.X <= Girl.Body.Position.X + 30 && Body.Position.Y + Map.TileH >= Girl.Body.Position.Y && Body.Position.Y <= Girl.Body.Position.Y + 30)
            {
                Girl.Iced = true;
            }
           
        }
        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {
           
            return false;
        }
        public void Dispose()
        {
           Body.Dispose();
        }
    }
}
