/*
 * Loads levels directly through SceneManager and checks what the map builds from each: the world's
 * backdrop type, the entities made from tiles, and a save that loads back unchanged. Each fact
 * runs its iterator through GameRun.Play, with a short wait after every load before reading Map's
 * static state.
 */
using System;
using System.Collections;
using System.IO;
using Unicorn.Engine;
using Unicorn.Game;
using Xunit;

namespace Unicorn.Tests
{
    public class LevelTests
    {
        [Fact]
        public void EveryLevelLoadsWithItsWorldsBackdropAndObjects()
        {
            GameRun.Play(typeof(LevelTests), nameof(LoadAll));
        }

        static IEnumerable LoadAll()
        {
            // The array is indexed by world - 1, so world 1 expects WindMillVillage and world 5
            // expects CrystalCave.
            string[] backdrops = { "WindMillVillage", "RiverMountain", "SnowDesert", "MushroomRainForest", "CrystalCave" };
            for (int world = 1; world <= 5; world++)
                for (int level = 1; level <= 6; level++)
                {
                    SceneManager.LoadLevel(world, level);
                    yield return 2;
                    // The backdrop sits in a private BG field, so its class name is checked
                    // through reflection.
                    Assert.Equal(backdrops[world - 1], GameRun.Field(SceneManager.CurrentMap, "BG").GetType().Name);
                    Assert.Contains(Map.Entities, e => e is StartPoint);
                    Assert.Contains(Map.Entities, e => e is Mapu);
                    Assert.Contains(Map.Entities, e => e is EndPoint);
                    Assert.NotEmpty(Map.MapBody);
                }
        }

        [Fact]
        public void SpikeTilesMakeSpikesAndTile18TheRopeSpeedPickup()
        {
            GameRun.Play(typeof(LevelTests), nameof(SpikesAndSpeed));
        }

        static IEnumerable SpikesAndSpeed()
        {
            // Level 1-3 holds tile 1 at column 10 and tile 18 at column 6 of layer 3.
            SceneManager.LoadLevel(1, 3);
            yield return 1;
            // TileMap is indexed as layer, column, row, so [3, 10, 9] is layer 3, column 10, row
            // 9.
            Assert.Equal(1, Map.TileMap[3, 10, 9]);
            Assert.Equal(18, Map.TileMap[3, 6, 9]);
            Assert.Equal(2, Map.Entities.FindAll(e => e is Spikes).Count);
            Assert.Single(Map.Entities, e => e is RopeSpeed);
        }

        [Fact]
        public void ASavedLevelLoadsBackTheSame()
        {
            GameRun.Play(typeof(LevelTests), nameof(SaveAndLoad));
        }

        static IEnumerable SaveAndLoad()
        {
            SceneManager.LoadLevel(2, 1);
            yield return 1;
            // Two layers of one cell are painted and tile 17 is placed on layer 3. This makes the
            // map differ from the loaded file in ways the reload must keep.
            Map.TileMap[0, 4, 4] = Map.TileMap[1, 4, 4] = 1;
            Map.TileMap[3, 3, 9] = 17;
            MapData data = Map.Data;
            // Setting World and Level to 9 sends Save(9) and Load(9, 9) to files named 9-9, away
            // from the real levels.
            Map.World = Map.Level = 9;
            SceneManager.CurrentMap.Save(9);
            SceneManager.CurrentMap.Load(9, 9);
            yield return 1;
            // The files are deleted before the assertions, so a failing check still leaves none
            // behind.
            File.Delete(Path.Combine(AppContext.BaseDirectory, "Levels", "9-9.um"));
            File.Delete(Path.Combine(AppContext.BaseDirectory, "Levels", "9-9.umdat"));
            Assert.Equal(data, Map.Data);
            Assert.Equal(1, Map.TileMap[1, 4, 4]);
            Assert.Equal(17, Map.TileMap[3, 3, 9]);
            // The Single check shows that tile 17 on layer 3 comes back as exactly one Heart.
            Assert.Single(Map.Entities, e => e is Heart);
        }
    }
}
