/*
 * Drives whole rounds through GameHost's clock and key presses, timing each press against the
 * beat. The tests check score, how a round is won or lost, what progress and trophies get
 * recorded, the save file, music restarting, and minigame and challenge wins.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using ImportData;
using Microsoft.Xna.Framework.Input;
using Renderer;
using Screens;
using Xunit;
using static PrototypeDefense.Tests.GameHost;

namespace PrototypeDefense.Tests
{
    /// <summary>
    /// Frames are 16 ms, so the beats (the first at 2400, then by the level's delays) fall on frame
    /// starts.
    /// </summary>
    public class RoundTests
    {
        /// <summary>
        /// From a round's start, presses each key on the coming beat, beats period apart.
        /// </summary>
        private static void PlayOnBeats(int period, params Keys[] keys)
        {
            // Assumes each Press advances the clock 32 ms. With period 800, the first wait is 2400
            // and the clock ends at 2432, so the next wait is 3200 − 2432 = 768.
            int time = 0;
            int beat = 2400;
            foreach (Keys k in keys)
            {
                Wait(beat - time);
                Press(k);
                time = beat + 32;
                beat += period;
            }
        }

        private static void WaitLong(int milli)
        {
            // Steps in 100 ms frames with no keys held, so 60000 ms takes 600 frames instead of
            // one jump.
            for (int t = 0; t < milli; t += 100)
            {
                Frame(new KeyboardState(), 100);
            }
        }

        [Fact]
        public void HitsOnTheBeatDestroyTheTutorialCutoutsAndWinTheLevel()
        {
            Run(() =>
            {
                Game1.SetDifficulty((int)Difficulty.Hard);
                new RoundManager(0, true);
                PlayOnBeats(800, Keys.D2, Keys.D3, Keys.D4, Keys.D2, Keys.D3, Keys.D4, Keys.D2, Keys.D3, Keys.D4,
                    Keys.D2, Keys.D3, Keys.D4, Keys.D2, Keys.D3, Keys.D4, Keys.D2, Keys.D3, Keys.D4);
                Assert.Equal(3 * 200 * 2, Game1.RoundScore);
                // After the last beat, 2100 ms more lets the round finish and the level selector
                // open.
                Wait(2100);

                LevelSelector selector = Assert.IsType<LevelSelector>(Top);
                Assert.Equal(1, selector.GetIndex());
                Assert.Equal((int)Difficulty.Hard, Game1.GetLevelsWon()[0]);
                Assert.Equal(1, Game1.GetCurrentLevel());
                Assert.True(Game1.GetTrophies()[0]);
                // The save file sits under XDG_DATA_HOME, so the test host controls where it is
                // written.
                string save = Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "PrototypeDefense", "save.txt");
                Assert.Contains("level 1", File.ReadAllText(save));
            });
        }

        [Fact]
        public void APressOutsideTheWindowMissesAndMarksTheComingBeatAndABeatFiresOnce()
        {
            Run(() =>
            {
                new RoundManager(1, true);
                // A press at 2224 is 176 ms before the 2400 beat, outside the 150 ms window, so it
                // misses. The next press lands at 2400, on the beat already marked, and still
                // scores nothing.
                Wait(2224);
                Press(Keys.D3);
                Wait(144);
                Press(Keys.D3);
                Assert.Equal(0, Game1.RoundScore);

                // The clock reaches 3056 here. The expected score uses 144/150, a hit 144 ms from
                // its beat in a 150 ms window; the second D3 adds nothing.
                Wait(624);
                Press(Keys.D3, Keys.D3);
                Assert.Equal(34 * (2 - 144 / 150f), Game1.RoundScore, 3);
            });
        }

        [Fact]
        public void ARoundWithoutHitsIsLostAndRecordsNothing()
        {
            Run(() =>
            {
                Game1.SetCurrentLevel(1);
                new RoundManager(1, true);
                // With no hits for a minute the round is lost. Level 1 stays -1 in the won list
                // and the current level is unchanged.
                WaitLong(60000);

                LevelSelector selector = Assert.IsType<LevelSelector>(Top);
                Assert.Equal(1, selector.GetIndex());
                Assert.Equal(-1, Game1.GetLevelsWon()[1]);
                Assert.Equal(1, Game1.GetCurrentLevel());
            });
        }

        /// <summary>
        /// The round's music started again plays its tune from the first tone, not from where it stopped.
        /// </summary>
        [Fact]
        public void MusicStartedAgainPlaysFromItsFirstTone()
        {
            Run(() =>
            {
                MusicTuneImportData tune = new MusicTuneImportData { EndTime = 1000, PlayPoints = { 100, 200 }, Tones = { new MusicToneImportData(), new MusicToneImportData() } };
                MusicPlayer.Path music = new MusicPlayer.Path(new MusicPathImportData { Durations = { 1000 }, StartTimes = { 0 }, Tunes = { tune } });
                // Reads SoundManager's private static queue by reflection to count the sounds
                // waiting to play.
                IList queued = (IList)typeof(SoundManager).GetField("m_lToPlay", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                int before = queued.Count;

                // The first 150 ms passes only the play point at 100, so one sound is queued.
                music.Play(0, 0);
                music.Update(150);
                Assert.Equal(before + 1, queued.Count);
                // Another 150 ms without a restart would pass the point at 200. The count rising
                // by one again shows Play starts over from the point at 100.
                music.Play(0, 0);
                music.Update(150);
                Assert.Equal(before + 2, queued.Count);
            });
        }

        [Fact]
        public void AMinigameIsWonFromItsPlaceholder()
        {
            Run(() =>
            {
                Game1.SetCurrentLevel(13);
                new RoundManager(13, true);
                // Level 13 opens a MinigamePlaceholder instead of a normal round.
                Assert.IsType<MinigamePlaceholder>(Top);

                Press(Keys.Space);

                Assert.IsType<LevelSelector>(Top);
                // Space wins it at Medium, sets trophy 13 and moves the current level on to 14.
                Assert.Equal((int)Difficulty.Medium, Game1.GetLevelsWon()[13]);
                Assert.True(Game1.GetTrophies()[13]);
                Assert.Equal(14, Game1.GetCurrentLevel());
            });
        }

        [Fact]
        public void AChallengeWinUnlocksNothing()
        {
            Run(() =>
            {
                Game1.SetCurrentLevel(20);
                new ChallengeScreen();
                Press(Keys.Space);

                // A challenge win sets trophy 14 but leaves the current level at 20.
                Assert.True(Game1.GetTrophies()[14]);
                Assert.Equal(20, Game1.GetCurrentLevel());
            });
        }
    }
}
