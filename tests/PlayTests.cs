/*
 * Plays levels through key presses and direct edits of the girl's body. It then checks walking and
 * jumping, death and respawn, the rope, the unicorn, map objects, backdrop animation and music. It
 * reads static game state, and reads private fields through Field. Each fact hands a step iterator
 * to Play; the iterators forward the waits of Press, KeyDown, KeyUp and Until and assert between
 * them. A tile's column c is placed at x = c * 64 + 42, and y = 604 is the height at which she
 * stands on the floor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Unicorn.Engine;
using Unicorn.Game;
using FarseerGames.FarseerPhysics.Dynamics;
using Xunit;
using static Unicorn.Tests.GameRun;

namespace Unicorn.Tests
{
    /// <summary>
    /// Playing a level: walking and jumping, dying, the unicorn, the map objects, the scenery and
    /// the music.
    /// </summary>
    public class PlayTests
    {
        [Fact]
        public void SheWalksAndJumpsTheCameraFollowsAndTheTimerCountsDown()
        {
            Play(typeof(PlayTests), nameof(WalkAndJump));
        }

        static IEnumerable WalkAndJump()
        {
            SceneManager.LoadLevel(1, 1);
            yield return 100;
            float start = Girl.Body.Position.X;
            foreach (object w in KeyDown(Keys.Right)) yield return w;
            yield return 300;
            foreach (object w in KeyUp(Keys.Right)) yield return w;
            // Three hundred updates of Right must carry her more than 500 to the right.
            Assert.True(Girl.Body.Position.X > start + 500);
            // The camera is expected to be centred on her within 2 either way.
            Assert.InRange(SceneManager.Camera.Position.X, Girl.Body.Position.X - 2, Girl.Body.Position.X + 2);
            float top = Girl.Body.Position.Y;
            foreach (object w in KeyDown(Keys.A)) yield return w;
            // Y grows downward, so the loop keeps the smallest Y reached over 40 updates as her
            // highest point.
            for (int i = 0; i < 40; i++, top = Math.Min(top, Girl.Body.Position.Y))
                yield return 1;
            foreach (object w in KeyUp(Keys.A)) yield return w;
            // 604 - 60 = 544: she must rise more than 60 above standing height.
            Assert.True(top < 604 - 60, "she rose only to " + top);
            yield return Until(() => Girl.State == 0);
            yield return 5;
            Assert.InRange(Girl.Body.Position.Y, 603f, 605f);
            // The check expects Girl.Time to have fallen 3 to 10 below Map.Timer over this run.
            Assert.InRange(Girl.Time, Map.Timer - 10, Map.Timer - 3);
        }

        [Fact]
        public void DeathSendsHerBackToTheStartOrTheReachedCheckpoint()
        {
            Play(typeof(PlayTests), nameof(Death));
        }

        static IEnumerable Death()
        {
            // Level 1-5: checkpoint at column 9, its respawn at column 10.
            SceneManager.LoadLevel(1, 5);
            yield return 100;
            Girl.HP = 1;
            Girl.Time = 0.05f;
            // The waits bracket the death transition, from Transition.Death turning true until it
            // turns false again.
            yield return Until(() => SceneManager.Transition.Death);
            yield return Until(() => !SceneManager.Transition.Death);
            // 2 * 64 + 42 = 170, the level's start point in column 2.
            Assert.Equal(2 * 64 + 42, Girl.Body.Position.X);
            // HP and Time are checked as reset to 3 and 149-150 by the respawn.
            Assert.Equal(3, Girl.HP);
            Assert.InRange(Girl.Time, 149, 150);
            // 9 * 64 + 42 = 618 puts her on the checkpoint in column 9.
            Girl.Body.Position = new Vector2(9 * 64 + 42, 604);
            yield return Until(() => (int)Field(SceneManager.Transition, "State") == -1);
            // Falling below the map kills her too.
            Girl.Body.Position = new Vector2(900, 12 * 80 + 10);
            yield return Until(() => SceneManager.Transition.Death);
            yield return Until(() => !SceneManager.Transition.Death);
            // After the checkpoint has been reached, she respawns at column 10, x = 682, and y = 9
            // * 60 + 40 = 580, not at the start.
            Assert.Equal(new Vector2(10 * 64 + 42, 9 * 60 + 40), Girl.Body.Position);
        }

        [Fact]
        public void TheRopeIsThrownShortenedLengthenedAndLetGo()
        {
            Play(typeof(PlayTests), nameof(Grapple));
        }

        static IEnumerable Grapple()
        {
            SceneManager.LoadLevel(1, 1);
            yield return 5;
            // x = 420 puts her under the block that the hook reaches straight up.
            Girl.Body.Position = new Vector2(420, 604);
            // The rope is ready 120 updates after she appears.
            yield return 130;
            // Up is held while S is pressed, so the throw aims up.
            foreach (object w in KeyDown(Keys.Up)) yield return w;
            foreach (object w in Press(Keys.S)) yield return w;
            foreach (object w in KeyUp(Keys.Up)) yield return w;
            yield return Until(() => Rope.State == 2);
            // pos is the first segment still in use: R retracts segments, E gives them back.
            int retracted = (int)Field(Girl.Rope, "pos");
            foreach (Keys key in new[] { Keys.R, Keys.E })
            {
                foreach (object w in KeyDown(key)) yield return w;
                yield return 25;
                foreach (object w in KeyUp(key)) yield return w;
                // After R, pos must have grown; after E, pos must not exceed what R left. So E has
                // to give segments back, not retract more.
                Assert.Equal(key == Keys.R, (int)Field(Girl.Rope, "pos") > retracted);
                retracted = (int)Field(Girl.Rope, "pos");
            }
            foreach (object w in Press(Keys.A)) yield return w;
            // State drops to 0 right after A, with no extra wait.
            Assert.Equal(0, Rope.State);
        }

        [Fact]
        public void WallsSlimeAndSpikesEndTheRope()
        {
            Play(typeof(PlayTests), nameof(RopeEnds));
        }

        static IEnumerable RopeEnds()
        {
            // A wall strip (level 3-1) and slime (level 3-2) hang under the block at column 6.
            foreach (int level in new[] { 1, 2 })
            {
                SceneManager.LoadLevel(3, level);
                yield return 5;
                // The launch goes straight up from column 6, x = 426, the column under the wall or
                // slime.
                Girl.Rope.Launch(new Vector2(6 * 64 + 42, 604), new Vector2(0, -1));
                // State 1 is the flight, so the wait ends at the first other state.
                yield return Until(() => Rope.State != 1);
                // State 0 rather than 2 means the hook did not attach, and Y above 240 shows it
                // stopped short of the block.
                Assert.Equal(0, Rope.State);
                Assert.True(Rope.HookBody.Position.Y > 240);
            }
            // The up spikes at column 8 of level 1-2.
            SceneManager.LoadLevel(1, 2);
            yield return 5;
            // x = 8 * 64 + 52 = 564 sits over the spikes, and a single update is enough for them
            // to end the rope.
            Girl.Rope.Launch(new Vector2(8 * 64 + 52, 600), new Vector2(0, -1));
            yield return 1;
            Assert.Equal(0, Rope.State);
        }

        [Fact]
        public void TheUnicornWalksAlongTheAimChangesSpeedHaltsAndHoldsTheHook()
        {
            Play(typeof(PlayTests), nameof(Ride));
        }

        static IEnumerable Ride()
        {
            SceneManager.LoadLevel(1, 1);
            // The aim is read once the rope is ready, 120 updates after she appears.
            yield return 130;
            Girl.Body.Position = new Vector2(1000, 604);
            yield return 5;
            foreach (object w in KeyDown(Keys.Right)) yield return w;
            // Right is held while Q is pressed, so the unicorn is sent to the right.
            foreach (object w in Press(Keys.Q)) yield return w;
            foreach (object w in KeyUp(Keys.Right)) yield return w;
            Assert.True(Unicorn.Game.Unicorn.Spawned);
            Assert.Equal(100, Unicorn.Game.Unicorn.Body.LinearVelocity.X);
            foreach (object w in Press(Keys.Enter)) yield return w;
            // Enter doubles the speed from 100 to 200.
            Assert.Equal(200, Unicorn.Game.Unicorn.Body.LinearVelocity.X);
            // It halts at the wall column at the map's right edge.
            yield return Until(() => Unicorn.Game.Unicorn.Body.LinearVelocity.X == 0);
            Assert.True(Unicorn.Game.Unicorn.Spawned);
            // It stops between 1300 and 1480 - 55 = 1425, short of the wall column at the right
            // edge.
            Assert.InRange(Unicorn.Game.Unicorn.Body.Position.X, 1300, 1480 - 55);
            Vector2 unicorn = Unicorn.Game.Unicorn.Body.Position;
            Girl.Body.Position = new Vector2(unicorn.X - 250, 604);
            yield return 2;
            // She stands 250 to its left and aims along the normalised line to the unicorn.
            Girl.Rope.Launch(Girl.Body.Position, Vector2.Normalize(unicorn - Girl.Body.Position));
            yield return Until(() => Rope.State != 1);
            Assert.Equal(2, Rope.State);
            // The hook must have caught the unicorn's own geom, read from the rope's private
            // HookedGeom.
            Assert.Same(Unicorn.Game.Unicorn.Geom, Field(Girl.Rope, "HookedGeom"));
        }

        [Fact]
        public void ZonesForbidAndAllowTheUnicorn()
        {
            Play(typeof(PlayTests), nameof(Zones));
        }

        static IEnumerable Zones()
        {
            // Level 2-5: the no-unicorn zone at column 13, the unicorn zone at column 17.
            SceneManager.LoadLevel(2, 5);
            // Column 13 is at x = 874 and column 17 at x = 1130. The wait at the top of each pass
            // also covers the rope's start-up delay after the load.
            foreach (int column in new[] { 13, 17 })
            {
                yield return 100;
                Girl.Body.Position = new Vector2(column * 64 + 42, 604);
                yield return 5;
                foreach (object w in KeyDown(Keys.Up)) yield return w;
                foreach (object w in Press(Keys.Q)) yield return w;
                foreach (object w in KeyUp(Keys.Up)) yield return w;
                // The unicorn is expected only in the unicorn zone, column 17.
                Assert.Equal(column == 17, Unicorn.Game.Unicorn.Spawned);
            }
        }

        [Fact]
        public void PickupsAddTimeSetTheStarAndPowerTheRope()
        {
            Play(typeof(PlayTests), nameof(Pickups));
        }

        static IEnumerable Pickups()
        {
            SceneManager.LoadLevel(1, 1);
            yield return 100;
            float time = Girl.Time;
            // Column 15, x = 1002, holds a time pickup that must add 19 to 20 to Girl.Time.
            Girl.Body.Position = new Vector2(15 * 64 + 42, 604);
            yield return 1;
            Assert.InRange(Girl.Time, time + 19, time + 20);
            // Column 11, x = 746, holds the map piece, recorded as Data.Map[1] for level 1.
            Girl.Body.Position = new Vector2(11 * 64 + 42, 604);
            yield return 1;
            Assert.True(LevelSelect.Data.Map[1]);
            SceneManager.LoadLevel(1, 3);
            yield return 100;
            Assert.False(Rope.Powerup);
            // Column 6 of level 1-3 holds tile 18, which LevelTests shows becomes the RopeSpeed
            // pickup.
            Girl.Body.Position = new Vector2(6 * 64 + 42, 604);
            yield return 1;
            Assert.True(Rope.Powerup);
        }

        [Fact]
        public void SpikesAndSpikeBallsHurtAndPushHer()
        {
            Play(typeof(PlayTests), nameof(Hazards));
        }

        static IEnumerable Hazards()
        {
            // Level 1-3: side spikes (tile 1) at column 10 push her right.
            SceneManager.LoadLevel(1, 3);
            yield return 100;
            // x = 672 is 10 left of the spike column's centre.
            Girl.Body.Position = new Vector2(10 * 64 + 42 - 10, 604);
            yield return 2;
            // HP is expected to drop from 3 to 2.
            Assert.Equal(2, Girl.HP);
            Assert.True(Girl.Body.LinearVelocity.X > 0);
            // Level 2-4: the spike ball at column 9, row 8 throws her back.
            SceneManager.LoadLevel(2, 4);
            // The next hit is checked only once Girl.Invincible is false after the load.
            yield return Until(() => !Girl.Invincible);
            // Put in the air, she is airborne (state 2), as the game's own launches set her.
            Girl.Body.Position = new Vector2(9 * 64 + 42, 575);
            Girl.Body.LinearVelocity = new Vector2(0, -300);
            Girl.State = 2;
            Girl.Obstructed = false;
            yield return Until(() => Girl.HP == 2);
            // Once HP falls to 2, a downward speed shows she was thrown back.
            Assert.True(Girl.Body.LinearVelocity.Y > 0);
        }

        [Fact]
        public void IceSlidesBouncePadsLaunchAndPlatformsCarryAndFall()
        {
            Play(typeof(PlayTests), nameof(Movers));
        }

        static IEnumerable Movers()
        {
            // Level 1-4: ice at columns 12 and 13; she keeps sliding there when Right is let go.
            SceneManager.LoadLevel(1, 4);
            yield return 100;
            Girl.Body.Position = new Vector2(10 * 64, 604);
            yield return 5;
            foreach (object w in KeyDown(Keys.Right)) yield return w;
            // 12 * 64 + 20 = 788 is on the ice, so Right is let go there.
            yield return Until(() => Girl.Body.Position.X > 12 * 64 + 20);
            foreach (object w in KeyUp(Keys.Right)) yield return w;
            float x = Girl.Body.Position.X;
            yield return 3;
            // She must still gain more than 2 in 3 updates with no key held.
            Assert.True(Girl.Body.Position.X > x + 2);
            // The bounce pad at column 7 launches her when she comes down on it.
            Girl.Body.Position = new Vector2(7 * 64 + 42, 560);
            Girl.State = 2;
            Girl.Obstructed = false;
            yield return Until(() => Girl.Body.LinearVelocity.Y < -500);
            // Level 2-1: the moving platform at column 8, row 7 carries her.
            SceneManager.LoadLevel(2, 1);
            yield return 5;
            Body platform = ((HorizontalPlatform)Map.Entities.Find(e => e is HorizontalPlatform)).GetBody;
            // She is put 23 above the platform's centre; the check below expects her to settle 20
            // to 23 above it and within 3 sideways.
            Girl.Body.Position = platform.Position - new Vector2(0, 5 + 16 + 2);
            yield return 60;
            Assert.InRange(Girl.Body.Position.X - platform.Position.X, -3, 3);
            Assert.InRange(platform.Position.Y - Girl.Body.Position.Y, 20, 23);
            // A hook caught on it moves with it.
            Girl.Body.Position = new Vector2(platform.Position.X, 604);
            Girl.Rope.Launch(Girl.Body.Position, new Vector2(0, -1));
            yield return Until(() => Rope.State != 1);
            Assert.Equal(2, Rope.State);
            // The hook's offset from the platform is recorded, and after 60 updates it must be
            // within 1 of that.
            Vector2 hold = Rope.HookBody.Position - platform.Position;
            yield return 60;
            Assert.InRange(Vector2.Distance(hold, Rope.HookBody.Position - platform.Position), 0f, 1f);
            // Level 2-3: the falling platform at column 7 rests again when the rope pulls her off
            // it in time, and falls once she has stood on it long enough.
            SceneManager.LoadLevel(2, 3);
            yield return 5;
            Body falling = ((FallingPlatform)Map.Entities.Find(e => e is FallingPlatform)).GetBody;
            float y = falling.Position.Y;
            Girl.Body.Position = falling.Position - new Vector2(0, 5 + 16 + 2);
            yield return 5;
            Girl.Rope.Launch(Girl.Body.Position, new Vector2(0, -1));
            yield return Until(() => Rope.State == 2);
            yield return 100;
            // While she hangs on the rope the platform must not have moved at all.
            Assert.Equal(y, falling.Position.Y);
            Girl.Rope.End(1);
            Girl.Body.Position = falling.Position - new Vector2(0, 5 + 16 + 2);
            yield return 150;
            // Standing on it for 150 updates must drop it more than 40.
            Assert.True(falling.Position.Y > y + 40);
        }

        [Fact]
        public void TheSceneryMoves()
        {
            Play(typeof(PlayTests), nameof(Scenery));
        }

        static IEnumerable Scenery()
        {
            SceneManager.LoadLevel(1, 1);
            yield return 2;
            object village = Field(SceneManager.CurrentMap, "BG");
            // The windmill blade angle and the cloud scroll are read from the backdrop's private
            // fields, and both must change within 10 updates.
            float blade = ((float[])Field(Field(village, "Windmills"), "Rotation"))[0];
            Vector2 clouds = (Vector2)Field(Field(village, "Clouds"), "Scroll");
            yield return 10;
            Assert.NotEqual(blade, ((float[])Field(Field(village, "Windmills"), "Rotation"))[0]);
            Assert.NotEqual(clouds, (Vector2)Field(Field(village, "Clouds"), "Scroll"));
            SceneManager.LoadLevel(2, 1);
            yield return 2;
            object fall = Field(Field(SceneManager.CurrentMap, "BG"), "Fall");
            Vector2 water = (Vector2)Field(fall, "Scroll");
            yield return 10;
            // The waterfall's scroll must gain exactly 10 over the 10 updates waited, one per
            // update.
            Assert.Equal(water.Y + 10, ((Vector2)Field(fall, "Scroll")).Y);
            foreach (int world in new[] { 3, 4 })
            {
                SceneManager.LoadLevel(world, 1);
                yield return 60;
                // Worlds 3 and 4 must have raindrops after 60 updates.
                Assert.NotEmpty((ICollection)Field(Field(SceneManager.CurrentMap, "BG"), "Raindrops"));
            }
        }

        [Fact]
        public void EachSongStartsOnce()
        {
            Play(typeof(PlayTests), nameof(Music));
        }

        static IEnumerable Music()
        {
            yield return 2;
            // ActiveCues is read from the engine's private field and compared by count, not by
            // content.
            ICollection cues = (ICollection)Field(SceneManager.engine, "ActiveCues");
            int playing = cues.Count;
            Assert.Equal("Title", SceneManager.CurrentSong);
            yield return 5;
            // Five more updates must not start a second copy of the title song.
            Assert.Equal(playing, cues.Count);
            SceneManager.LoadLevel(2, 1);
            // Loading two levels of the same world must not restart its song.
            SceneManager.LoadLevel(2, 2);
            Assert.Equal("Mountain", SceneManager.CurrentSong);
            // The world's song took the title's place: one cue plays, not both.
            Assert.Equal(playing, cues.Count);
        }
    }
}
