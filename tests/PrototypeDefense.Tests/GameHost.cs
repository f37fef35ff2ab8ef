using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using PrototypeDefense;
using PrototypeDefense.StateManagement;
using Renderer;
using Screens;

namespace PrototypeDefense.Tests
{
    /// <summary>
    /// Starts Game1 once on a thread of its own, which keeps its window and graphics device; a test
    /// runs its body there and drives frames with made-up input.
    /// </summary>
    public static class GameHost
    {
        private static BlockingCollection<Action> m_queue = new BlockingCollection<Action>();

        private static Lazy<Screen> m_firstScreen = new Lazy<Screen>(Start);

        /// <summary>
        /// The screen the game opened with.
        /// </summary>
        public static Screen FirstScreen
        {
            get { return m_firstScreen.Value; }
        }

        private static Screen Start()
        {
            Screen first = null;
            ManualResetEventSlim ready = new ManualResetEventSlim();
            Thread thread = new Thread(() =>
            {
                Game1 game = new Game1();
                game.RunOneFrame();
                first = ScreenManager.Top;
                ready.Set();
                foreach (Action action in m_queue.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            return first;
        }

        /// <summary>
        /// Runs the body on the game's thread from a fresh state: no screen, no progress, normal
        /// difficulty, the keyboard, paid unless trial is asked for, and an empty save folder.
        /// </summary>
        public static void Run(Action body, bool trial = false)
        {
            _ = FirstScreen;
            ExceptionDispatchInfo error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            m_queue.Add(() =>
            {
                try
                {
                    while (ScreenManager.Top != null)
                    {
                        Game1.PopScreen("");
                    }
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
                    Game1.ResetProgress();
                    Game1.ResetSaveState();
                    Game1.SetDifficulty((int)Difficulty.Medium);
                    Guide.IsTrialMode = trial;
                    ControlManager.SetController(ControlManager.CONTROLLER_TYPE.KEYBOARD);
                    ControlManager.ActiveMenuIndex = -1;
                    Frame(new KeyboardState(), 0);
                    body();
                }
                catch (Exception e)
                {
                    error = ExceptionDispatchInfo.Capture(e);
                }
                done.Set();
            });
            done.Wait();
            error?.Throw();
        }

        /// <summary>
        /// One frame of the game with these keys down.
        /// </summary>
        public static void Frame(KeyboardState keys, int milli = 16)
        {
            ControlManager.Update(keys, new GamePadState[4]);
            Game1.UpdateFrame(new TimeTracker(milli));
            Game1.DrawFrame(new TimeTracker(milli));
        }

        /// <summary>
        /// Each key down for one frame and up for the next.
        /// </summary>
        public static void Press(params Keys[] keys)
        {
            foreach (Keys k in keys)
            {
                Frame(new KeyboardState(k));
                Frame(new KeyboardState());
            }
        }

        public static void Wait(int milli)
        {
            for (int t = 0; t < milli; t += 16)
            {
                Frame(new KeyboardState());
            }
        }

        public static Screen Top
        {
            get { return ScreenManager.Top; }
        }
    }
}
