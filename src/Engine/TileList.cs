/*
 * Builds a static table pairing entity types with the tile indices that stand for them, and
 * creates a new entity of a given type on request. Init must run before List is read. It fills
 * slots 0 to 17 of a 20-slot array, so slots 18 and 19 stay null for any code that walks the whole
 * array. A caller can find the entry whose Tiles contain a tile index and call GenerateEntity on
 * it to get a fresh MapEntity of the matching kind.
 */
using System;
using System.Collections.Generic;
using Unicorn.Engine;
using Unicorn.Game;

namespace Unicorn.Engine
{
    class TileList
    {
        //Holds every sprite obstruction
        //Corners edges etc etc

        public static SpecialTile[] List;

        public static void Init()
        {
            List = new SpecialTile[20];
            List[0] = new SpecialTile((int)MapEntity.Type.Enemy,new int[]{6,7,27,28});
            // No tile index appears in more than one entry, so a lookup by tile matches at most
            // one type.
            List[1] = new SpecialTile((int)MapEntity.Type.Wall,new int[]{9,10,12,13,43,32});
            List[2] = new SpecialTile((int)MapEntity.Type.StartPoint,new int[]{5});
            List[3] = new SpecialTile((int)MapEntity.Type.HorizontalMovingPlatform, new int[]{23});
            List[4] = new SpecialTile((int)MapEntity.Type.VertMovingPlatform, new int[]{22});
            List[5] = new SpecialTile((int)MapEntity.Type.FallingPlatform, new int[]{24});
            List[6] = new SpecialTile((int)MapEntity.Type.Spikeball, new int[]{26});
            List[7] = new SpecialTile((int)MapEntity.Type.UnicornRemovalZone, new int[]{37});
            List[8] = new SpecialTile((int)MapEntity.Type.UnicornUseZone, new int[] { 31 });
            List[9] = new SpecialTile((int)MapEntity.Type.RopeLimit, new int[] { 18 });
            // Several tile indices can share one entity type, here eight tiles for upward spikes.
            List[10] = new SpecialTile((int)MapEntity.Type.SpikesUp, new int[] { 1, 2, 3, 4, 29, 35, 38, 42 });
            List[11] = new SpecialTile((int)MapEntity.Type.Icy, new int[] { 21, 44 });
            List[12] = new SpecialTile((int)MapEntity.Type.Bounce, new int[] { 16 });
            List[13] = new SpecialTile((int)MapEntity.Type.TimePowerUp, new int[] { 19 });
            List[14] = new SpecialTile((int)MapEntity.Type.HeartCollectible, new int[] { 17 });
            List[15] = new SpecialTile((int)MapEntity.Type.EndPoint, new int[] { 50 });
            List[16] = new SpecialTile((int)MapEntity.Type.UnicornCollectible, new int[] { 15 });
            List[17] = new SpecialTile((int)MapEntity.Type.CheckPoint, new int[] { 14,49 });
        }
    }

    class SpecialTile
    {
        /// <summary>
        /// Kept as the int value of a MapEntity.Type, which the switch in GenerateEntity compares
        /// against each cast case.
        /// </summary>
        private int EntityType;

        public int[] Tiles;

        /// <summary>
        /// Returns a new instance on every call, so each matching tile gets its own entity.
        /// </summary>
        public MapEntity GenerateEntity()
        {
            switch (EntityType)
            {
                case (int)MapEntity.Type.Enemy:
                    return new Slime();
                case (int)MapEntity.Type.Wall:
                    return new UnicornWall();
                case (int)MapEntity.Type.StartPoint:
                    return new StartPoint();
                case (int)MapEntity.Type.HorizontalMovingPlatform:
                    return new HorizontalPlatform();
                case (int)MapEntity.Type.VertMovingPlatform:
                    return new VerticalPlatform();
                case (int)MapEntity.Type.FallingPlatform:
                    return new FallingPlatform();
                case (int)MapEntity.Type.Spikeball:
                    return new SpikeBall();
                case (int)MapEntity.Type.UnicornRemovalZone:
                    return new NoUnicornField();
                case (int)MapEntity.Type.UnicornUseZone:
                    return new UnicornField();
                case (int)MapEntity.Type.SpikesUp:
                    return new Spikes();
                case (int)MapEntity.Type.RopeLimit:
                    return new RopeSpeed();
                case (int)MapEntity.Type.Icy:
                    return new Ice();
                case (int)MapEntity.Type.Bounce:
                    return new Bounce();
                case (int)MapEntity.Type.TimePowerUp:
                    return new TimeUp();
                case (int)MapEntity.Type.HeartCollectible:
                    return new Heart();
                case (int)MapEntity.Type.EndPoint:
                    return new EndPoint();
                case (int)MapEntity.Type.UnicornCollectible:
                    return new Mapu();
                case (int)MapEntity.Type.CheckPoint:
                    return new CheckPoint();
                // Any type not listed, including one outside the enum, falls back to a Slime.
                default:
                    return new Slime();
            }
        }

        /// <summary>
        /// Stores the caller's array reference, so later changes to that array show up in Tiles.
        /// </summary>
        public SpecialTile(int obj,int[] tiles)
        {
            EntityType = obj;
            Tiles = tiles;
        }
    }
}
