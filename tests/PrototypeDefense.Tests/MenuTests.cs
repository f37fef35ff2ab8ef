/*
 * Opens the main menu and walks its list with Up presses and Space, then answers the prompts that
 * follow. Each test checks the top screen and Game1's level, difficulty or controller state. How
 * many Ups reach an entry depends on progress: with a current level set, LOAD GAME takes the first
 * slot and every other entry moves up one.
 */
using Microsoft.Xna.Framework.Input;
using Renderer;
using Screens;
using Xunit;
using static PrototypeDefense.Tests.GameHost;

namespace PrototypeDefense.Tests
{
    /// <summary>
    /// The main list grows upward from its first button: NEW GAME, TROPHY ROOM, CHALLENGE, DANCE,
    /// CREDITS, CHANGE CONTROLLER, QUIT GAME; LOAD GAME comes first with progress and PURCHASE GAME
    /// after NEW GAME in a trial.
    /// </summary>
    public class MenuTests
    {
        private static MenuScreen OpenMenu()
        {
            // Waits 1000 ms after construction before returning, so no key is pressed while the
            // menu is still opening.
            MenuScreen menu = new MenuScreen();
            Wait(1000);
            return menu;
        }

        /// <summary>
        /// Moves up the main list and activates, then waits for the buttons to slide out.
        /// </summary>
        private static void Choose(int ups)
        {
            for (int i = 0; i < ups; i++)
            {
                Press(Keys.Up);
            }
            Press(Keys.Space);
            Wait(1000);
        }

        [Fact]
        public void NewGameAsksDifficultyAndControllerThenStartsTheTutorial()
        {
            Run(() =>
            {
                OpenMenu();
                // Without progress, zero Ups activates the first button, NEW GAME.
                Choose(0);
                // Down and Space answer the difficulty prompt. The later four Downs and Space
                // answer the controller prompt, and the asserts expect these to be Hard and the
                // keyboard.
                Press(Keys.Down, Keys.Space);
                Wait(600);
                Press(Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Space);
                Wait(1000);

                Assert.IsType<RoundManager>(Top);
                Assert.Equal((int)Difficulty.Hard, Game1.GetDifficulty());
                Assert.Equal((int)controller.KEYBOARD, ControlManager.ControllerType());
            });
        }

        [Fact]
        public void NewGameWithProgressAsksFirstAndStartsOver()
        {
            Run(() =>
            {
                // Level 5 counts as progress, so LOAD GAME comes first and one Up reaches NEW
                // GAME.
                Game1.SetCurrentLevel(5);
                OpenMenu();
                Choose(1);
                Press(Keys.Down, Keys.Space);
                // The first pass ends with Escape, and the level is still 5, so backing out resets
                // nothing.
                Press(Keys.Space, Keys.Escape);
                Assert.Equal(5, Game1.GetCurrentLevel());

                // The second pass accepts the prompt. After the difficulty and controller presses
                // a round starts and the current level is back to 0.
                Press(Keys.Space, Keys.Up, Keys.Space);
                Wait(600);
                Press(Keys.Space, Keys.Space);
                Wait(1000);

                Assert.IsType<RoundManager>(Top);
                Assert.Equal(0, Game1.GetCurrentLevel());
            });
        }

        [Fact]
        public void LoadGameOpensTheLevelSelectorAtTheCurrentLevel()
        {
            Run(() =>
            {
                Game1.SetCurrentLevel(4);
                OpenMenu();
                // With level 4 as progress, zero Ups is LOAD GAME. The Space after the wait
                // answers the controller prompt, which the assert expects to leave DIGITAL_RIGHT.
                Choose(0);
                Wait(600);
                Press(Keys.Space);
                Wait(1000);

                LevelSelector selector = Assert.IsType<LevelSelector>(Top);
                Assert.Equal(4, selector.GetIndex());
                Assert.Equal((int)ControlManager.CONTROLLER_TYPE.DIGITAL_RIGHT, ControlManager.ControllerType());
            });
        }

        [Fact]
        public void BackClosesAnOverlay()
        {
            Run(() =>
            {
                OpenMenu();
                // Space on the first button opens an overlay, and Escape closes it. Choose(1) then
                // still reaches TROPHY ROOM, so the menu takes input again from its first button.
                Press(Keys.Space);
                Wait(600);
                Press(Keys.Escape);
                Choose(1);

                Assert.IsType<TrophyRoom>(Top);
            });
        }

        [Fact]
        public void TrophyRoomShowsEveryMountAndBackReturnsToTheMenu()
        {
            Run(() =>
            {
                // One won trophy, so the room has both won and unwon mounts to show.
                Game1.GetTrophies()[3] = true;
                OpenMenu();
                Choose(1);
                Assert.IsType<TrophyRoom>(Top);
                // Twenty Right presses and a Left drive the room's cursor past its range; Escape
                // must still return to the menu.
                for (int i = 0; i < 20; i++)
                {
                    Press(Keys.Right);
                }
                Press(Keys.Left, Keys.Escape);

                Assert.IsType<MenuScreen>(Top);
            });
        }

        [Fact]
        public void ChallengeAsksTheControllerThenPlaysTheCurrentLevel()
        {
            Run(() =>
            {
                Game1.SetCurrentLevel(2);
                OpenMenu();
                // With progress, three Ups go LOAD GAME, NEW GAME, TROPHY ROOM, CHALLENGE, so
                // CHALLENGE is chosen here.
                Choose(3);
                Wait(600);
                Press(Keys.Up, Keys.Space);
                Wait(1000);

                Assert.IsType<ChallengeScreen>(Top);
            });
        }

        [Fact]
        public void DanceShowsTheCharactersUntilBack()
        {
            Run(() =>
            {
                OpenMenu();
                // Without progress the same three Ups reach DANCE instead.
                Choose(3);
                Assert.IsType<DanceScreen>(Top);

                // Number keys pressed on the dance screen must not stop Escape from closing it.
                Press(Keys.D3, Keys.D5, Keys.Escape);

                Assert.IsType<MenuScreen>(Top);
            });
        }

        [Fact]
        public void CreditsOpenOverTheMenuAndBackReturnsToIt()
        {
            Run(() =>
            {
                MenuScreen menu = OpenMenu();
                Choose(4);
                Assert.IsType<CreditScreen>(Top);

                Press(Keys.Escape);

                // Assert.Same means popping credits reveals the same menu instance rather than a
                // new one.
                Assert.Same(menu, Top);
            });
        }

        [Fact]
        public void ChangeControllerReturnsToTheStartScreen()
        {
            Run(() =>
            {
                OpenMenu();
                // Five Ups without progress is CHANGE CONTROLLER.
                Choose(5);

                Assert.IsType<StartScreen>(Top);
            });
        }

        [Fact]
        public void AHighlightButtonRunsInAButtonManager()
        {
            Run(() =>
            {
                // These counters record how many times the select callback runs and which activate
                // callback ran last.
                int selected = 0;
                int activated = 0;
                ButtonManager buttons = new ButtonManager();
                RenderSprite sprite = SpriteManager.GetSprite("images/menus/blankbutton", new Microsoft.Xna.Framework.Vector2(), 0.5f);
                buttons.AddButton(new HighlightButton(new Microsoft.Xna.Framework.Vector2(300, 300), sprite, "ONE", () => activated = 1, () => selected++));
                buttons.AddButton(new HighlightButton(new Microsoft.Xna.Framework.Vector2(), sprite, "TWO", () => activated = 2, () => selected++));

                // Drives ButtonManager directly with raw keyboard frames and HandleInput calls,
                // not through Press.
                Frame(new KeyboardState(Keys.Down));
                buttons.HandleInput(new TimeTracker(16));
                // An empty frame releases Down before Space is held, so the two keys are never
                // down together.
                Frame(new KeyboardState());
                Frame(new KeyboardState(Keys.Space));
                buttons.HandleInput(new TimeTracker(16));

                // The select callback is expected to have run twice, and only the second button's
                // activate callback to have fired.
                Assert.Equal(2, selected);
                Assert.Equal(2, activated);
            });
        }
    }
}
