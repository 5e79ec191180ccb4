using GirlsEden.GUI;
using GirlsEden.State;
using SharpDX.DirectInput;
using Xunit;

namespace GirlsEden.Tests
{
    public class JobTests
    {
        [Fact]
        public void CopyrightOpeningTitleEachSkippedByZ()
        {
            Game.Scene = new CopyrightScene();
            Game.Tap(Key.Z);
            Assert.IsType<OpeningScene>(Game.Scene);
            Game.Tap(Key.Z);
            Assert.IsType<TitleScene>(Game.Scene);
        }
    }
}
