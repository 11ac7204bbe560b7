using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SmokeTests : GameTest
    {
        [Fact]
        public void WorldSceneStartsItsLevel()
        {
            LoadWorld();
            Assert.False(PlayingScirpt.Instance.isLockedSystem);
            Assert.Equal(180f, PlayingScirpt.Instance.TimeLeft, 0);
        }
    }
}
