/*
 * Checks LevelSelector through GameHost's Run, Wait and Press helpers. The checks cover the
 * selected index after arrow keys, the difficulty that Enter steps through, and which screen is on
 * top after Space or Escape.
 */
using Microsoft.Xna.Framework.Input;
using Screens;
using Xunit;
using static PrototypeDefense.Tests.GameHost;

namespace PrototypeDefense.Tests
{
    public class LevelSelectorTests
    {
        [Fact]
        public void ArrowsGoOnIntoTheNextReachableColumnAndLockedLevelsDoNotStart()
        {
            Run(() =>
            {
                LevelSelector selector = new LevelSelector(10, 10);
                Wait(1000);
                for (int i = 0; i < 7; i++)
                {
                    Press(Keys.Down);
                }
                // Seven Down presses from the start land on index 17.
                Assert.Equal(17, selector.GetIndex());
                Press(Keys.Space);
                // Space at index 17 leaves the same selector on top, so no level starts from
                // there.
                Assert.Same(selector, Top);

                // From 17, Down wraps to 0, Up goes back to 17 and Left steps back one to 16.
                Press(Keys.Down);
                Assert.Equal(0, selector.GetIndex());
                Press(Keys.Up);
                Assert.Equal(17, selector.GetIndex());
                Press(Keys.Left);
                Assert.Equal(16, selector.GetIndex());
            });
        }

        [Fact]
        public void EnterCyclesTheDifficulty()
        {
            Run(() =>
            {
                new LevelSelector(0, 0);
                Press(Keys.Enter);
                // The first Enter gives difficulty 2 and the second wraps to 0.
                Assert.Equal(2, Game1.GetDifficulty());
                Press(Keys.Enter);
                Assert.Equal(0, Game1.GetDifficulty());
            });
        }

        [Fact]
        public void ActivateStartsTheSelectedLevel()
        {
            Run(() =>
            {
                new LevelSelector(3, 2);
                Wait(1000);
                Press(Keys.Space);

                // Space after the opening wait, with no arrows pressed, pushes a RoundManager.
                Assert.IsType<RoundManager>(Top);
            });
        }

        [Fact]
        public void EscapeReturnsToTheMenu()
        {
            Run(() =>
            {
                new LevelSelector(0, 0);
                Press(Keys.Escape);

                Assert.IsType<MenuScreen>(Top);
            });
        }
    }
}
