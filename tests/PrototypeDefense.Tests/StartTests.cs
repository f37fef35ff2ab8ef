/*
 * Checks the start screen: loading saved progress, and what happens when the save location cannot
 * be used. The save location is steered through XDG_DATA_HOME.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Input;
using PrototypeDefense.StateManagement;
using Screens;
using Xunit;
using static PrototypeDefense.Tests.GameHost;

namespace PrototypeDefense.Tests
{
    public class StartTests
    {
        private static string SaveFile()
        {
            return Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "PrototypeDefense", "save.txt");
        }

        [Fact]
        public void TheGameOpensOnTheStartScreen()
        {
            Assert.IsType<StartScreen>(FirstScreen);
        }

        [Fact]
        public void ActivateOnThePromptLoadsTheSavedProgressAndOpensTheMenu()
        {
            Run(() =>
            {
                Game1.SetCurrentLevel(3);
                Game1.GetLevelsWon()[2] = 1;
                Game1.GetTrophies()[4] = true;
                Game1.SetDifficulty(2);
                // Progress is saved, then reset and the difficulty changed, so the asserted values
                // can come only from the file.
                Game1.SaveGlobalOptions();
                Game1.ResetProgress();
                Game1.SetDifficulty(0);

                new StartScreen(true);
                Press(Keys.Space);
                Wait(1000);

                Assert.IsType<MenuScreen>(Top);
                Assert.Equal(3, Game1.GetCurrentLevel());
                Assert.Equal(1, Game1.GetLevelsWon()[2]);
                Assert.True(Game1.GetTrophies()[4]);
                Assert.Equal(2, Game1.GetDifficulty());
            });
        }

        [Fact]
        public void WithoutStorageContinueOpensTheMenuAndNothingIsSavedLater()
        {
            Run(() =>
            {
                string writable = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
                // A plain file is created and XDG_DATA_HOME is pointed below it, so the save
                // directory cannot be made.
                File.WriteAllText(Path.Combine(writable, "file"), "");
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(writable, "file", "below"));

                new StartScreen(true);
                Press(Keys.Space);
                Wait(1000);
                Assert.IsType<ConfirmNoSaveScreen>(Top);

                Press(Keys.Space);
                Assert.IsType<MenuScreen>(Top);

                // Even with the writable location back, saving writes nothing once the player has
                // chosen to continue without storage.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", writable);
                Game1.SaveGlobalOptions();
                Assert.False(File.Exists(SaveFile()));
            });
        }

        [Fact]
        public void WithoutStorageCancelReturnsToTheStartScreen()
        {
            Run(() =>
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", "/proc/none");
                new StartScreen(true);
                Press(Keys.Space);
                Wait(1000);

                // Down and Space pick the second option on the no-save prompt, which leads back to
                // the start screen.
                Press(Keys.Down, Keys.Space);

                Assert.IsType<StartScreen>(Top);
            });
        }
    }
}
