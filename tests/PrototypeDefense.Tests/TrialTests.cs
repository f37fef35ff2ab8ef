/*
 * Checks trial mode through Game1.IsTrial and Guide.IsTrialMode. It covers the menu's PURCHASE
 * GAME button and the expired-trial screen, which stays up until the trial ends.
 */
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Screens;
using Xunit;
using static PrototypeDefense.Tests.GameHost;

namespace PrototypeDefense.Tests
{
    public class TrialTests
    {
        [Fact]
        public void PurchaseGameInATrialLeavesItATrial()
        {
            Run(() =>
            {
                MenuScreen menu = new MenuScreen();
                Wait(1000);
                // In a trial, one Up from NEW GAME reaches PURCHASE GAME. Afterwards the same menu
                // is on top and the game is still a trial.
                Press(Keys.Up, Keys.Space);
                Wait(1000);

                Assert.True(Game1.IsTrial());
                Assert.Same(menu, Top);
            }, trial: true);
        }

        [Fact]
        public void AfterEightMinutesTheTrialScreenOpensAndClosesOnlyWhenPaid()
        {
            Run(() =>
            {
                MenuScreen menu = new MenuScreen();
                // A single frame of eight minutes is enough to open the expired screen.
                Frame(new KeyboardState(), 8 * 60 * 1000);
                Assert.IsType<TrialExpiredScreen>(Top);

                Wait(1000);
                Press(Keys.Space);
                Wait(100);
                Assert.IsType<TrialExpiredScreen>(Top);

                // Ending trial mode closes the screen on the next frames and opens a fresh menu
                // (NotSame). One Up then reaches TROPHY ROOM, since PURCHASE GAME is gone.
                Guide.IsTrialMode = false;
                Wait(1000);
                Assert.IsType<MenuScreen>(Top);
                Assert.NotSame(menu, Top);
                Press(Keys.Up, Keys.Space);
                Wait(1000);
                Assert.IsType<TrophyRoom>(Top);
            }, trial: true);
        }
    }
}
