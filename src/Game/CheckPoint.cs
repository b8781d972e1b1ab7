/*
 * Checkpoint tiles. Create builds a static body for tile 14 or 49, and tile 49 also records its
 * position in a static spawn point shared by every checkpoint. Update waits for the player to
 * overlap the tile. It then copies that shared spawn point into Map.StartPoint and stores her
 * current time in Map.Timer, which MenuTransition restores after a death. A static Used flag,
 * reset by every Create, lets this happen only once across all checkpoints.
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
    class CheckPoint : MapEntity
    {
        Body Body;
        Geom Geom;
        /// <summary>
        /// This flag is static, so touching any one checkpoint blocks every other checkpoint until
        /// the next Create.
        /// </summary>
        public static bool Used;
        /// <summary>
        /// This is static and overwritten by each tile 49 created, so the last one created wins.
        /// </summary>
        public static Vector2 SpawnPosition;
        public Body GetBody
        {
            get { return Body; }
        }
        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {
            switch (Tile)
            {
                case 14:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 2f);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, Map.TileW, Map.TileH);
                break;
                case 49:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 2f);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, Map.TileW, Map.TileH);
                    SpawnPosition = Position;
                break;
            }
            Geom.CollisionGroup = 5;
            Body.Position = Position;
            Body.IsStatic = true;
            Geom.Collision += new Geom.CollisionEventHandler(onCollide);
            // Every Create resets the shared flag, so loading entities re-arms all checkpoints.
            Used = false;
            return Tile;
        }
        public void Draw  (SpriteBatch spriteBatch)
        {
        }
        public void Update()
        {

            // The player counts as touching when she is within one tile width and one tile height
            // of the body on each axis.
            if (Body.Position.X + Map.TileW >= Girl.Body.Position.X &&
                Body.Position.X <= Girl.Body.Position.X + Map.TileW &&
                Body.Position.Y + Map.TileH >= Girl.Body.Position.Y &&
                Body.Position.Y <= Girl.Body.Position.Y + Map.TileH
                && !Used)
            {
                Map.StartPoint = SpawnPosition;
                // The time is truncated to an int; for example, 37.8 is stored as 37.
                Map.Timer = (int)Girl.Time;
                Used = true;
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

    }
}
