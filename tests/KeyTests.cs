/*
 * Drives the running game through real key presses and checks the title menu, the level select,
 * the pause menu, the editor and the quit key by their effects on the game's static state. Each
 * fact hands one step method to Play. Each step method is an iterator that forwards every wait
 * yielded by Press, KeyDown and KeyUp, along with its own counts and Until conditions. Its
 * assertions sit between those waits, so each check runs only after the keys before it have had
 * their turn.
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
    /// The jobs a player starts with a key, pressed on the game's window.
    /// </summary>
    public class KeyTests
    {
        [Fact]
        public void MainMenuCyclesTheSaveSlotAndStartsANewGame()
        {
            Play(typeof(KeyTests), nameof(MainMenu));
        }

        /// <summary>
        /// The checks expect the slot to start at 1, move on with each A and wrap after 3. That
        /// gives the order 2, 3, 1, which leaves it where it began. The two Ups then return to the
        /// top entry.
        /// </summary>
        static IEnumerable MainMenu()
        {
            yield return 10;
            foreach (object w in Press(Keys.Down)) yield return w;
            foreach (object w in Press(Keys.Down)) yield return w;
            foreach (int save in new[] { 2, 3, 1 })
            {
                foreach (object w in Press(Keys.A)) yield return w;
                Assert.Equal(save, Unicorn.Game.MainMenu.Save);
            }
            foreach (object w in Press(Keys.Up)) yield return w;
            foreach (object w in Press(Keys.Up)) yield return w;
            foreach (object w in Press(Keys.A)) yield return w;
            // State is still 0 right after A, so the switch to 1 comes later, and Until waits for
            // it rather than for a guessed count.
            Assert.Equal(0, SceneManager.State);
            yield return Until(() => SceneManager.State == 1);
        }

        [Fact]
        public void LevelSelectOpensOnlyOpenLevelsAndWorlds()
        {
            Play(typeof(KeyTests), nameof(ChooseLevel));
        }

        static IEnumerable ChooseLevel()
        {
            // Only level 1-5 is marked done. By the rules LevelsAndWorldsOpenByTheirRules checks,
            // that opens the second world but leaves level 1-2 shut, since level 2 needs level 1
            // done.
            LevelSelect.SetLevelDone(1, 5);
            SceneManager.SetLevelSelectMenu();
            yield return 10;
            // Level 2 of the first world is locked: A does nothing.
            foreach (object w in Press(Keys.Right)) yield return w;
            foreach (object w in Press(Keys.A)) yield return w;
            // The long wait gives a level load time to happen, so a State still at 1 afterwards
            // shows that A was refused.
            yield return 200;
            Assert.Equal(1, SceneManager.State);
            // Past level 3 lies the arrow to the second world, open once level 1-5 is done.
            foreach (object w in Press(Keys.Right)) yield return w;
            foreach (object w in Press(Keys.Right)) yield return w;
            foreach (object w in Press(Keys.A)) yield return w;
            // LevelSelect's World is zero-based, as CanAccessLevel(0, 1) for the first world
            // shows. So 1 here is the second world, which Map.World reports as 2 once the level
            // loads.
            Assert.Equal(1, Field(Field(Field(Current, "Scene"), "LevelSelect"), "World"));
            // From level 6, back to level 4 and up to level 1 of that world.
            foreach (Keys key in new[] { Keys.Left, Keys.Left, Keys.Up, Keys.A })
                foreach (object w in Press(key)) yield return w;
            yield return Until(() => SceneManager.State == 2);
            Assert.Equal(2, Map.World);
            Assert.Equal(1, Map.Level);
        }

        [Fact]
        public void PauseMenuContinuesRestartsAndGoesBackToTheLevelSelect()
        {
            Play(typeof(KeyTests), nameof(Pause));
        }

        static IEnumerable Pause()
        {
            SceneManager.LoadLevel(1, 2);
            yield return 100;
            foreach (object w in Press(Keys.Home)) yield return w;
            Assert.True(SceneManager.GameMenuOn);
            foreach (object w in Press(Keys.A)) yield return w;
            Assert.False(SceneManager.GameMenuOn);
            // Restart puts her back at the start of the same level.
            Girl.Body.Position = new Vector2(900, 604);
            foreach (Keys key in new[] { Keys.Home, Keys.Down, Keys.A })
                foreach (object w in Press(key)) yield return w;
            // Transition's private State is read by reflection, and the checks wait until it is
            // back at -1.
            yield return Until(() => (int)Field(SceneManager.Transition, "State") == -1);
            Assert.False(SceneManager.GameMenuOn);
            Assert.Equal(2, Map.Level);
            // A margin of 5 either side allows for her settling after the respawn.
            Assert.InRange(Girl.Body.Position.X, Map.StartPoint.X - 5, Map.StartPoint.X + 5);
            // Two Downs pick the third pause entry, which leads back to the level select, State 1.
            foreach (Keys key in new[] { Keys.Home, Keys.Down, Keys.Down, Keys.A })
                foreach (object w in Press(key)) yield return w;
            yield return Until(() => SceneManager.State == 1);
        }

        [Fact]
        public void EditorOpensAndSavesTheLevel()
        {
            Play(typeof(KeyTests), nameof(Edit));
        }

        static IEnumerable Edit()
        {
            SceneManager.LoadLevel(1, 1);
            string tiles = Path.Combine(AppContext.BaseDirectory, "Levels", "1-1.um");
            string saved = File.ReadAllText(tiles);
            // Backdating the file a day lets the one-minute check after Z tell a fresh write from
            // the old time stamp.
            File.SetLastWriteTimeUtc(tiles, DateTime.UtcNow.AddDays(-1));
            yield return 100;
            foreach (object w in Press(Keys.F10)) yield return w;
            Assert.True(Editor.Active);
            // The painted level is what Z writes.
            Map.TileMap[0, 3, 2] = Map.TileMap[1, 3, 2] = 1;
            foreach (object w in Press(Keys.Z)) yield return w;
            Assert.True(File.GetLastWriteTimeUtc(tiles) > DateTime.UtcNow.AddMinutes(-1));
            Assert.NotEqual(saved, File.ReadAllText(tiles));
            Assert.True(File.GetLastWriteTimeUtc(Path.ChangeExtension(tiles, ".umdat")) > DateTime.UtcNow.AddMinutes(-1));
            // Left Shift and F2 pick slot 2: Z then writes the open level as level 1-2.
            string[] second = { tiles.Replace("1-1.um", "1-2.um"), tiles.Replace("1-1.um", "1-2.umdat") };
            // Both slot-2 files are read first so they can be written back after the check.
            string[] kept = Array.ConvertAll(second, File.ReadAllText);
            foreach (object w in KeyDown(Keys.LeftShift)) yield return w;
            foreach (object w in Press(Keys.F2)) yield return w;
            foreach (object w in KeyUp(Keys.LeftShift)) yield return w;
            foreach (object w in Press(Keys.Z)) yield return w;
            string written = File.ReadAllText(second[0]);
            // The slot-2 files are restored before the assertion, so a failing check still leaves
            // them as they were.
            for (int i = 0; i < 2; i++)
                File.WriteAllText(second[i], kept[i]);
            // The level written as 1-2 must match what the first Z wrote to 1-1, the painted
            // level.
            Assert.Equal(File.ReadAllText(tiles), written);
            File.WriteAllText(tiles, saved);
            // The wheel scrolls the hidden palette too, but no further than its last row.
            object editor = Field(Field(Current, "Scene"), "editor");
            // Forty-five wheel steps are two more than the offset of 43 asserted below, so the cap
            // is reached and then pushed against. Each step waits until ScrollWheelValue changes,
            // so the click has reached the game before the next one is sent.
            for (int i = 0; i < 45; i++)
            {
                int wheel = Mouse.GetState().ScrollWheelValue;
                // In X, button 5 is a wheel step down.
                Xdotool("click 5");
                yield return Until(() => Mouse.GetState().ScrollWheelValue != wheel);
                yield return 1;
            }
            Assert.Equal(43, (int)Field(editor, "PaletteOffset"));
        }

        [Fact]
        public void EscapeQuits()
        {
            Play(typeof(KeyTests), nameof(Quit), quits: true);
        }

        static IEnumerable Quit()
        {
            yield return 10;
            foreach (object w in Press(Keys.Escape)) yield return w;
            // This condition is never met, so the step can end only by the game exiting after
            // Escape, which is what quits: true in the fact goes with.
            yield return Until(() => false);
        }
    }
}
