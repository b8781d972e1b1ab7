using System.Collections;
using Microsoft.Xna.Framework;
using Unicorn.Engine;
using Unicorn.Game;
using Xunit;

namespace Unicorn.Tests
{
    /// <summary>
    /// The physics the jobs rest on, through the game's own girl, rope, unicorn and map objects.
    /// </summary>
    public class PhysicsTests
    {
        [Fact]
        public void SheLandsAndStaysOnTheGround()
        {
            GameRun.Play(typeof(PhysicsTests), nameof(Lands));
        }

        static IEnumerable Lands()
        {
            SceneManager.LoadLevel(1, 1);
            yield return 150;
            // The floor's top is at row 10 plus the shape's 20: 620; her radius is 16.
            Assert.InRange(Girl.Body.Position.Y, 603f, 605f);
            Assert.Equal(0, Girl.State);
            Vector2 standing = Girl.Body.Position;
            yield return 200;
            Assert.True(Vector2.Distance(standing, Girl.Body.Position) < 1, "she drifted from " + standing + " to " + Girl.Body.Position);
        }

        [Fact]
        public void TheHookAttachesAndTheRopeHoldsHerWithinItsLength()
        {
            GameRun.Play(typeof(PhysicsTests), nameof(Swings));
        }

        /// <summary>
        /// Throws the hook straight up at the block over columns 5-9 of row 3 (bottom at 260).
        /// </summary>
        static IEnumerable AttachUnder(float x)
        {
            yield return 100;
            Girl.Body.Position = new Vector2(x, 604);
            yield return 5;
            Girl.Rope.Launch(Girl.Body.Position, new Vector2(0, -1));
            yield return (System.Func<bool>)(() => Rope.State == 2);
            Assert.InRange(Rope.HookBody.Position.Y, 255f, 290f);
            Assert.True(Rope.HookBody.IsStatic);
        }

        static IEnumerable Swings()
        {
            SceneManager.LoadLevel(1, 1);
            foreach (object wait in AttachUnder(420))
                yield return wait;
            yield return 2;
            Assert.Equal(1, Girl.State);
            // The rope pulls her in to its length: hook to first segment 20, eleven segments of
            // 10, last segment to her 20; then it holds her there.
            yield return (System.Func<bool>)(() => Vector2.Distance(Girl.Body.Position, Rope.HookBody.Position) < 150f);
            for (int i = 0; i < 300; i++)
            {
                Assert.InRange(Vector2.Distance(Girl.Body.Position, Rope.HookBody.Position), 0f, 150f + 10f);
                yield return 1;
            }
            Assert.Equal(2, Rope.State);
            Assert.False(Rope.Cut);
        }

        [Fact]
        public void ASpikeBallCutsTheRopeAndItIsReleased()
        {
            GameRun.Play(typeof(PhysicsTests), nameof(SpikeBallCuts));
        }

        static IEnumerable SpikeBallCuts()
        {
            SceneManager.LoadLevel(2, 4);
            foreach (object wait in AttachUnder(420))
                yield return wait;
            yield return 100;
            // The level's spike ball is moved, as platforms are, onto a segment of the rope.
            ((SpikeBall)Map.Entities.Find(e => e is SpikeBall)).GetBody.Position = Rope.RopeBody[6].Position;
            yield return 1;
            Assert.True(Rope.Cut);
            Assert.True(Rope.RopeJoint[6].IsDisposed);
            Assert.Equal(2, Rope.State);
            yield return (System.Func<bool>)(() => Rope.State == 0);
            Assert.False(Rope.Cut);
        }

        [Fact]
        public void AJointStretchedPastItsBreakpointBreaks()
        {
            GameRun.Play(typeof(PhysicsTests), nameof(JointBreaks));
        }

        static IEnumerable JointBreaks()
        {
            SceneManager.LoadLevel(1, 1);
            // A joint along the rope, then joint 0, the head's while the rope is at full length.
            foreach (int segment in new[] { 6, 1 })
            {
                foreach (object wait in AttachUnder(420))
                    yield return wait;
                yield return 50;
                Assert.False(Rope.RopeJoint[segment - 1].IsDisposed);
                Rope.RopeBody[segment].Position += new Vector2(60, 0);
                yield return 1;
                Assert.True(Rope.RopeJoint[segment - 1].IsDisposed);
                Assert.True(Rope.Cut);
                yield return (System.Func<bool>)(() => Rope.State == 0);
            }
        }

        [Fact]
        public void RejectedAndSameGroupContactsPassThrough()
        {
            GameRun.Play(typeof(PhysicsTests), nameof(PassThrough));
        }

        static IEnumerable PassThrough()
        {
            SceneManager.LoadLevel(1, 1);
            yield return 150;
            // The heart at column 6 rejects every contact: she stands in it and is not pushed.
            Girl.HP = 2;
            Vector2 heart = new Vector2(6 * 64 + 42, 604);
            Girl.Body.Position = heart;
            yield return 1;
            Assert.Equal(heart.X, Girl.Body.Position.X);
            Assert.Equal(3, Girl.HP);
            // The unicorn and the girl reject each other.
            Girl.Unicorn.Spawn(heart + new Vector2(-60, -40), new Vector2(1, 0));
            yield return 120;
            Assert.True(Unicorn.Game.Unicorn.Spawned);
            Assert.True(Unicorn.Game.Unicorn.Body.Position.X > heart.X + 50);
            Assert.Equal(heart.X, Girl.Body.Position.X);
            Girl.Unicorn.Destroy();
            // The hooked hook shares her group: put on it, she is not pushed off.
            foreach (object wait in AttachUnder(420))
                yield return wait;
            yield return 100;
            Girl.Body.Position = Rope.HookBody.Position;
            yield return 1;
            Assert.InRange(Vector2.Distance(Girl.Body.Position, Rope.HookBody.Position), 0f, 8f);
        }
    }
}
