/*
 * Contract for objects placed from map tiles: Create builds an object's physics in the given
 * simulator at a position from a tile number, and Update, Draw and Dispose cover the rest of its
 * life.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;

namespace Unicorn.Engine
{
    /// <summary>
    /// An object built from a layer-3 tile; Create returns the value the tile cell keeps.
    /// </summary>
    interface MapEntity
    {
        int Create(PhysicsSimulator sim, Vector2 Position, int Tile);
        void Draw(SpriteBatch spriteBatch);
        void Update();
        void Dispose();

        /// <summary>
        /// No member is given a number, so they take the values 0 to 17 in the order written.
        /// </summary>
        enum Type
        {
            Enemy,
            Wall,
            StartPoint,
            HorizontalMovingPlatform,
            VertMovingPlatform,
            FallingPlatform,
            Spikeball,
            UnicornRemovalZone,
            UnicornUseZone,
            RopeLimit,
            SpikesUp,
            Icy,
            Bounce,
            TimePowerUp,
            HeartCollectible,
            EndPoint,
            UnicornCollectible,
            CheckPoint
        }
    }
}
