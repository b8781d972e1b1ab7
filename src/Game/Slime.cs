/*
 * A slime patch that cuts the rope when the rope's hook touches it. Create does not build a
 * physics body. It only stores a size and a position nudged per tile: tiles 6 and 7 are flat
 * strips raised 20 pixels, and tiles 27 and 28 are 24-by-80 walls shifted left or right. Update
 * checks each frame whether Rope.HookBody overlaps that area. onCollide ends the rope when either
 * geometry is in the Rope collision group.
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
    class Slime : MapEntity
    {
        #region Properties

        private Body Body;
        public Body GetBody
        {
            get { return this.Body; }
        }

        private Geom Geom;

        private int tile;
        private Vector2 position;
        private int Width;
        private int Height;

        #endregion

        #region Methods

        /// <summary>
        /// Position is a struct parameter, so these adjustments change only the local copy, which
        /// is then saved in this.position.
        /// </summary>
        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {

            switch (Tile)
            {
                case 6:
                    Width = 64;
                    Height = 20;
                    // Tile 6 is 64 wide, moved up 20 and right 10, while tile 7 is 84 wide and
                    // only moved up.
                    Position.Y -= 20;
                    Position.X += 10;
                    break;
                case 7:
                    Width = 84;
                    Height = 20;
                    Position.Y -= 20;
                    break;
                case 27:
                    Width = 24;
                    Height = 80;
                    Position.X -= 20;
                    break;
                case 28:
                    Width = 24;
                    Height = 80;
                    Position.X += 40;
                    break;
            }
            this.tile = Tile;
            this.position = Position;
            return Tile;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
           
        }


        public void Update()
        {
            // HookBody is checked for null first, because the hook exists only while a rope is
            // out. The hook overlaps when its X is within Width of the slime's X, and its Y within
            // Height.
            if (Rope.HookBody != null && this.position.X + Width >= Rope.HookBody.Position.X && this.position.X <= Rope.HookBody.Position.X + Width)
            {
                if (this.position.Y + Height >= Rope.HookBody.Position.Y && this.position.Y <= Rope.HookBody.Position.Y + Height)
                {
                        // End(1) is called on every update while the hook stays inside the area.
                        Girl.Rope.End(1);
                }
            }

        }
        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {
            if (g1.CollisionGroup == (int)EntityCollisionGroup.Rope || g2.CollisionGroup == (int)EntityCollisionGroup.Rope)
            {
                Girl.Rope.End(1);
            }
            // Returning true keeps Farseer's normal contact response for this collision.
            return true; 
        }

        public void Dispose()
        {
        }


        #endregion
    }
}
