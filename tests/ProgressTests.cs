/*
 * Checks the level-select unlocking rules directly, and checks saving and loading progress through
 * the running game. The constructor points HOME at a fresh temporary directory. Saves builds the
 * save folder from whatever HOME is at the time of the call. Dispose restores the HOME captured in
 * the field initializer. Since xUnit makes a new instance for each fact, each fact gets its own
 * empty save folder.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Unicorn.Engine;
using Unicorn.Game;
using Xunit;
using static Unicorn.Tests.GameRun;

namespace Unicorn.Tests
{
    /// <summary>
    /// Progress: the level select's rules, and saving and loading it through the device menu.
    /// </summary>
    public class ProgressTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures HOME before it is
        /// changed.
        /// </summary>
        string home = Environment.GetEnvironmentVariable("HOME");

        public ProgressTests()
        {
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("unicorn").FullName);
        }

        static string Saves
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("HOME"), "SavedGames", "UnicornSave"); }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", home);
        }

        [Fact]
        public void LevelsAndWorldsOpenByTheirRules()
        {
            // GetUninitializedObject builds a LevelSelect without running its constructor, so
            // CanAccessLevel can be called with no game running.
            LevelSelect select = (LevelSelect)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(LevelSelect));
            LevelSelect.Data = new SaveData();
            // Worlds are zero-based here and levels one-based: (0, 1) is level 1-1.
            Assert.True(select.CanAccessLevel(0, 1));
            Assert.False(select.CanAccessLevel(0, 2));
            LevelSelect.SetLevelDone(1, 1);
            Assert.True(select.CanAccessLevel(0, 2));
            // Level 6 needs the map pieces of levels 1-5.
            for (int level = 1; level < 5; level++)
                LevelSelect.SetMapFound(1, level);
            // Map pieces from four of the five levels are not enough.
            Assert.False(select.CanAccessLevel(0, 6));
            LevelSelect.SetMapFound(1, 5);
            Assert.True(select.CanAccessLevel(0, 6));
            // Worlds 2-4 open after level 5 of the world before, not level 4.
            LevelSelect.SetLevelDone(1, 4);
            Assert.False(select.CanAccessLevel(1, 1));
            LevelSelect.SetLevelDone(1, 5);
            Assert.True(select.CanAccessLevel(1, 1));
            // The last world needs the map levels of the four before it.
            for (int world = 1; world < 4; world++)
                LevelSelect.SetMapFound(world, 6);
            Assert.False(select.CanAccessLevel(4, 1));
            LevelSelect.SetMapFound(4, 6);
            Assert.True(select.CanAccessLevel(4, 1));
        }

        [Fact]
        public void LoadGameReadsTheChosenSlotAndAMissingSlotLeavesProgress()
        {
            Play(typeof(ProgressTests), nameof(SaveAndLoad));
        }

        static IEnumerable SaveAndLoad()
        {
            yield return 5;
            LevelSelect.SetLevelDone(1, 1);
            Unicorn.Game.MainMenu.Save = 2;
            SceneManager.DeviceMenu.RequestDevice();
            // The save is asked for from slot 2, and after two updates save2.sav must exist.
            SceneManager.DeviceMenu.SaveMode = true;
            yield return 2;
            Assert.True(File.Exists(Path.Combine(Saves, "save2.sav")));
            // Progress is wiped, so only a load can bring Level[1] back.
            LevelSelect.Data = new SaveData();
            // "load game" is the title menu's second entry.
            foreach (Keys key in new[] { Keys.Down, Keys.A })
                foreach (object w in Press(key)) yield return w;
            Assert.Equal(1, SceneManager.State);
            Assert.True(LevelSelect.Data.Level[1]);
            // Slot 3 has no file.
            SceneManager.SetMainMenu();
            // The asserts show this sequence ends on slot 3, which has no file. State 1 with
            // Level[1] still true shows the missing file left the loaded progress in place.
            foreach (Keys key in new[] { Keys.Down, Keys.A, Keys.Up, Keys.A })
                foreach (object w in Press(key)) yield return w;
            Assert.Equal(3, Unicorn.Game.MainMenu.Save);
            Assert.Equal(1, SceneManager.State);
            Assert.True(LevelSelect.Data.Level[1]);
        }

        [Fact]
        public void FinishingALevelSavesAndOpensTheNext()
        {
            Play(typeof(ProgressTests), nameof(Finish));
        }

        static IEnumerable Finish()
        {
            SceneManager.LoadLevel(1, 1);
            yield return 100;
            // The end point is at column 21.
            Girl.Body.Position = new Vector2(21 * 64 + 42, 604);
            yield return Until(() => SceneManager.State == 1);
            Assert.True(LevelSelect.Data.Level[1]);
            Assert.True(File.Exists(Path.Combine(Saves, "save1.sav")));
            // Finishing 1-1 must open level 2 of the first world, world index 0.
            Assert.True(((LevelSelect)Field(Field(Current, "Scene"), "LevelSelect")).CanAccessLevel(0, 2));
        }
    }
}
