/*
 * Runs the game through GameRun.Play with the Start iterator, then checks the scene state, map
 * world and level, entities, song and 1280x720 bounds.
 */
using System.Collections;
using Unicorn.Engine;
using Xunit;

namespace Unicorn.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsOnTheTitleMenuWithLevelOneLoadedBehindIt()
        {
            GameRun.Play(typeof(StartTests), nameof(Start));
        }

        static IEnumerable Start()
        {
            // The assertions below run only after GameRun.Play resumes the iterator past this
            // yield.
            yield return 2;
            Assert.Equal(0, SceneManager.State);
            Assert.Equal(1, Map.World);
            Assert.Equal(1, Map.Level);
            Assert.NotEmpty(Map.Entities);
            Assert.Equal("Title", SceneManager.CurrentSong);
            Assert.Equal(new Microsoft.Xna.Framework.Rectangle(0, 0, 1280, 720), SceneManager.Device.PresentationParameters.Bounds);
        }
    }
}
