/*
 * Runs the game loop and keeps the player's progress. Each Update reads the keyboard and all four
 * gamepads into ControlManager, turns the elapsed time into whole milliseconds and passes them to
 * UpdateFrame. UpdateFrame counts trial time, lets the top screen handle input and then update,
 * and advances sounds and particles. Draw has the top screen and the particles queue their output,
 * then has SceneRenderer draw it all. Progress lives in static fields that every caller shares,
 * and SaveGlobalOptions and LoadGlobalOptions move it to and from save.txt as one keyword line
 * each. The constructor must run first, since it sets the instance that ExitGame uses and resets
 * the progress.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using PrototypeDefense.StateManagement;
using Renderer;
using Screens;

namespace PrototypeDefense
{
    /// <summary>
    /// The game: runs the top screen every frame and keeps the progress, which is saved to one
    /// plain file in the user's data folder.
    /// </summary>
    public class Game1 : Game
    {
        public const float DepthDivisor = 1000.0f;

        /// <summary>
        /// These set the sizes of the won-levels and trophies arrays; a save line with more values
        /// than this is cut to these sizes on load.
        /// </summary>
        private const int NUM_LEVELS = 28;
        private const int NUM_TROPHIES = 19;
        /// <summary>
        /// Milliseconds of play a trial gets before TrialExpiredScreen opens.
        /// </summary>
        private const int TRIAL_TIME = 8 * 60 * 1000;

        /// <summary>
        /// Set by the constructor, so the static ExitGame can reach the running instance.
        /// </summary>
        private static Game1 m_game;
        private static int m_iCurrentLevel;
        private static int[] m_levelsWon = new int[NUM_LEVELS];
        private static bool[] m_trophies = new bool[NUM_TROPHIES];
        private static int m_iDifficulty = (int)Difficulty.Medium;
        /// <summary>
        /// Cleared by DisplaySaveFailure; while it is false, SaveGlobalOptions writes nothing.
        /// </summary>
        private static bool m_bSaveEnabled = true;
        /// <summary>
        /// Milliseconds of play, counted only while in trial mode and not yet expired.
        /// </summary>
        private static int m_iPlayTime;
        /// <summary>
        /// Set once the trial time is reached, so TrialExpiredScreen opens only once and the
        /// counting stops.
        /// </summary>
        private static bool m_bTrialExpired;

        private GraphicsDeviceManager m_graphics;
        /// <summary>
        /// The part of a millisecond that the last frame's whole milliseconds left over.
        /// </summary>
        private double m_fLeftoverMilli;

        public Game1()
        {
            m_game = this;
            m_graphics = new GraphicsDeviceManager(this);
            m_graphics.PreferredBackBufferWidth = 1280;
            m_graphics.PreferredBackBufferHeight = 720;
            // The content path is built from the executable's folder, so it resolves the same
            // wherever the process is started from.
            Content.RootDirectory = Path.Combine(AppContext.BaseDirectory, "Content");
            // Every level starts as not won (-1) and every trophy as unearned before any save is
            // loaded.
            ResetProgress();
        }

        /// <summary>
        /// The score of the round being played.
        /// </summary>
        public static float RoundScore { get; set; }

        protected override void LoadContent()
        {
            // Must come before any screen is made, because SpriteManager loads textures on
            // SceneRenderer.Device.
            SceneRenderer.Initialize(GraphicsDevice, Content);
            new StartScreen(true);
        }

        protected override void Update(GameTime gameTime)
        {
            // All four gamepad slots are read every frame, whether or not a pad is connected.
            GamePadState[] pads = new GamePadState[4];
            for (int i = 0; i < pads.Length; i++)
            {
                pads[i] = GamePad.GetState(i);
            }
            ControlManager.Update(Keyboard.GetState(), pads);
            // The part of a millisecond that the integer cast drops is carried into the next
            // frame: at 16.667 ms a frame, the frames pass 16, 17 and 17, which makes 50 ms over
            // three frames.
            double milli = gameTime.ElapsedGameTime.TotalMilliseconds + m_fLeftoverMilli;
            m_fLeftoverMilli = milli - (int)milli;
            UpdateFrame(new TimeTracker((int)milli));
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            DrawFrame(new TimeTracker((int)gameTime.ElapsedGameTime.TotalMilliseconds));
            base.Draw(gameTime);
        }

        /// <summary>
        /// One frame of the top screen, after ControlManager has taken the frame's input.
        /// </summary>
        public static void UpdateFrame(TimeTracker gameTime)
        {
            // Trial time grows only in trial mode; once the trial has expired, this block is
            // skipped for good.
            if (IsTrial() && !m_bTrialExpired)
            {
                m_iPlayTime += gameTime.ElapsedMilli;
                if (m_iPlayTime >= TRIAL_TIME)
                {
                    m_bTrialExpired = true;
                    new TrialExpiredScreen();
                }
            }

            if (ScreenManager.Top != null)
            {
                ScreenManager.Top.HandleInput(gameTime);
            }
            // Top is read again here, so if HandleInput left a different screen on top, or none,
            // Update goes to that screen or is skipped.
            if (ScreenManager.Top != null)
            {
                ScreenManager.Top.Update(gameTime);
            }
            // Sounds and particles advance after the screen, so anything the screen queued this
            // frame already gets this frame's time.
            SoundManager.Update(gameTime);
            ParticleManager.Update(gameTime);
        }

        public static void DrawFrame(TimeTracker gameTime)
        {
            if (ScreenManager.Top != null)
            {
                ScreenManager.Top.Draw(gameTime);
            }
            ParticleManager.Draw(gameTime);
            // Runs last, so the sprites and text queued by the screen and the particles are drawn
            // together, sorted by depth.
            SceneRenderer.Render();
        }

        public static void PopScreen(string applicatorInfo)
        {
            ScreenManager.Pop(applicatorInfo);
        }

        public static void RegisterDamage(float damage)
        {
            RoundScore += damage;
        }

        private static string SaveFolder()
        {
            // DoNotVerify returns the path even when the folder does not exist yet; CanSave
            // creates it.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "PrototypeDefense");
        }

        /// <summary>
        /// Whether a file can be written to the save folder.
        /// </summary>
        public static bool CanSave()
        {
            try
            {
                // Creates the folder, then writes and deletes test.tmp in it; any exception along
                // the way, such as a denied or read-only folder, gives false.
                string test = Path.Combine(Directory.CreateDirectory(SaveFolder()).FullName, "test.tmp");
                File.WriteAllText(test, "");
                File.Delete(test);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A new start: saving is allowed until the player chooses to go on without it.
        /// </summary>
        public static void ResetSaveState()
        {
            m_bSaveEnabled = true;
        }

        public static void DisplaySaveFailure()
        {
            m_bSaveEnabled = false;
            Guide.ShowMessageBox("Storage", "Your progress will not be saved.");
        }

        public static void SaveGlobalOptions()
        {
            // CanSave also creates the folder, so the write below has a place to go.
            if (!m_bSaveEnabled || !CanSave())
            {
                return;
            }
            // Writes four lines, each a keyword followed by space-separated integers; a trophy is
            // 1 when earned and 0 when not, and LoadGlobalOptions reads the same keywords back.
            File.WriteAllLines(Path.Combine(SaveFolder(), "save.txt"), new string[]
            {
                "level " + m_iCurrentLevel,
                "difficulty " + m_iDifficulty,
                "won " + string.Join(" ", m_levelsWon),
                "trophies " + string.Join(" ", m_trophies.Select(t => t ? 1 : 0))
            });
        }

        public static void LoadGlobalOptions()
        {
            string file = Path.Combine(SaveFolder(), "save.txt");
            // With no file, the progress keeps what it already has, which after the constructor is
            // the reset state.
            if (!File.Exists(file))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] words = line.Split(' ');
                // Every word after the keyword must be an integer; otherwise int.Parse throws, and
                // the lines read before that one stay applied.
                int[] values = words.Skip(1).Select(int.Parse).ToArray();
                switch (words[0])
                {
                    // level and difficulty take only the first value; a line with no values makes
                    // values[0] throw IndexOutOfRangeException.
                    case "level": m_iCurrentLevel = values[0]; break;
                    case "difficulty": m_iDifficulty = values[0]; break;
                    // Copies at most NUM_LEVELS values; a shorter line leaves the later levels as
                    // they were.
                    case "won": Array.Copy(values, m_levelsWon, Math.Min(values.Length, NUM_LEVELS)); break;
                    case "trophies":
                        for (int i = 0; i < Math.Min(values.Length, NUM_TROPHIES); i++)
                        {
                            // Any value other than 1 counts as not earned.
                            m_trophies[i] = values[i] == 1;
                        }
                        break;
                }
            }
        }

        public static void ResetProgress()
        {
            m_iCurrentLevel = 0;
            // -1 marks a level as not won, the same meaning GetLevelsWon documents.
            Array.Fill(m_levelsWon, -1);
            Array.Fill(m_trophies, false);
        }

        /// <summary>
        /// The highest unlocked level; 0 for a fresh campaign.
        /// </summary>
        public static int GetCurrentLevel()
        {
            return m_iCurrentLevel;
        }

        public static void SetCurrentLevel(int level)
        {
            m_iCurrentLevel = level;
        }

        /// <summary>
        /// Per level: -1 not won, else the difficulty it was won on.
        /// </summary>
        public static int[] GetLevelsWon()
        {
            // Returns the array itself rather than a copy, so a caller that writes into it changes
            // the progress that SaveGlobalOptions writes.
            return m_levelsWon;
        }

        public static bool[] GetTrophies()
        {
            return m_trophies;
        }

        public static int GetDifficulty()
        {
            return m_iDifficulty;
        }

        public static void SetDifficulty(int difficulty)
        {
            m_iDifficulty = difficulty;
        }

        public static string GetPlayerName()
        {
            return Gamer.SignedInGamertag;
        }

        public static bool IsTrial()
        {
            return Guide.IsTrialMode;
        }

        public static void ShowPurchaseScreen(int playerIndex)
        {
            Guide.ShowMarketplace(playerIndex);
        }

        public static Color GetPurchaseColor()
        {
            return Color.Orange;
        }

        public static void ExitGame()
        {
            m_game.Exit();
        }
    }
}
