/*
 * The level goal, tile 50. Create places a small static body 12 pixels below the tile. While the
 * player overlaps its box, Update marks the current world and level done. It also asks
 * SaveDeviceMenu to pick a storage device in save mode, so the progress gets written, and starts
 * the screen transition back to level select.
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
    class EndPoint : MapEntity
    {
        Body Body;
        Geom Geom;
        /// <summary>
        /// These are the half-extents of the box test in Update and match the 20 by 22 geometry.
        /// </summary>
        int Width;
        int Height;
        public Body GetBody
        {
            get { return Body; }
        }
        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {
            switch (Tile)
            {
                case 50:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, Map.TileW, Map.TileH, 2f);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, 20, 22);
                    Position.Y += 12;
                    Width = 20;
                    Height = 22;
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
            // This runs every frame the player overlaps. Repeated calls are absorbed:
            // RequestDevice skips while a request is pending, and Transition.Begin skips unless
            // the wipe is idle.
            if (Body.Position.X + Width >= Girl.Body.Position.X &&
                Body.Position.X <= Girl.Body.Position.X + Width &&
                Body.Position.Y + Height >= Girl.Body.Position.Y &&
                Body.Position.Y <= Girl.Body.Position.Y + Height)
            {
                LevelSelect.SetLevelDone(Map.World, Map.Level);
                SceneManager.DeviceMenu.RequestDevice();
                SceneManager.DeviceMenu.SaveMode = true;
                SceneManager.Transition.Begin();
                SceneManager.Transition.LevelSelect = true;
            }
        }
        /// <summary>
        /// Returning false discards physical contact; the goal is detected only by the box test.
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
