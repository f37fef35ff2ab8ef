using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;

namespace Renderer
{
    /// <summary>
    /// KEYBOARD has the int of ControlManager.CONTROLLER_TYPE.KEYBOARD.
    /// </summary>
    public enum controller
    {
        KEYBOARD
    }

    public enum Difficulty
    {
        Easy,
        Medium,
        Hard
    }

    /// <summary>
    /// Input of the frame from the keyboard and four gamepads. An index picks one gamepad and -1
    /// any of them; the keyboard counts for every index. Keys: arrows move, Space is both A and
    /// Start, Escape goes back, 1 to 5 are the frets of lanes 0 to 4; Enter is left to the level
    /// selector's difficulty.
    /// </summary>
    public static class ControlManager
    {
        public enum CONTROLLER_TYPE
        {
            KEYBOARD,
            DIGITAL_RIGHT,
            DIGITAL_LEFT,
            DRUMS,
            GAMEPAD
        }

        private static readonly Keys[] m_fretKeys = { Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5 };

        /// <summary>
        /// The pad buttons of lanes 0 to 4 for each CONTROLLER_TYPE: the guitar's frets from green
        /// to orange, the same reversed for a lefty, the drum pads from left to right and the kick.
        /// </summary>
        private static readonly Buttons[][] m_fretButtons =
        {
            new Buttons[] { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.RightShoulder },
            new Buttons[] { Buttons.A, Buttons.B, Buttons.Y, Buttons.X, Buttons.LeftShoulder },
            new Buttons[] { Buttons.LeftShoulder, Buttons.X, Buttons.Y, Buttons.B, Buttons.A },
            new Buttons[] { Buttons.B, Buttons.Y, Buttons.X, Buttons.A, Buttons.LeftShoulder },
            new Buttons[] { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.RightShoulder }
        };

        private static KeyboardState m_keys;
        private static KeyboardState m_prevKeys;
        private static GamePadState[] m_pads = new GamePadState[4];
        private static GamePadState[] m_prevPads = new GamePadState[4];
        private static CONTROLLER_TYPE m_type;

        public static int ActiveMenuIndex { get; set; }

        public static bool HasKeyboard
        {
            get { return true; }
        }

        /// <summary>
        /// Takes the state of this frame; what was down in the last one is not pressed again.
        /// </summary>
        public static void Update(KeyboardState keys, GamePadState[] pads)
        {
            m_prevKeys = m_keys;
            m_prevPads = m_pads;
            m_keys = keys;
            m_pads = pads;
        }

        public static bool KeyPressed(Keys key)
        {
            return m_keys.IsKeyDown(key) && m_prevKeys.IsKeyUp(key);
        }

        public static bool PressedButton(int index, Buttons button)
        {
            foreach (int i in Pads(index))
            {
                if (m_pads[i].IsButtonDown(button) && m_prevPads[i].IsButtonUp(button))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool PressedActivate(int index)
        {
            return KeyPressed(Keys.Space) || PressedButton(index, Buttons.A);
        }

        public static bool PressedStart(int index)
        {
            return KeyPressed(Keys.Space) || PressedButton(index, Buttons.Start);
        }

        public static bool PressedBackButton(int index)
        {
            return KeyPressed(Keys.Escape) || PressedButton(index, Buttons.Back);
        }

        public static bool PressedUp(int index)
        {
            return KeyPressed(Keys.Up) || PressedButton(index, Buttons.DPadUp) || PressedButton(index, Buttons.LeftThumbstickUp);
        }

        public static bool PressedDown(int index)
        {
            return KeyPressed(Keys.Down) || PressedButton(index, Buttons.DPadDown) || PressedButton(index, Buttons.LeftThumbstickDown);
        }

        public static bool PressedLeft(int index)
        {
            return KeyPressed(Keys.Left) || PressedButton(index, Buttons.DPadLeft) || PressedButton(index, Buttons.LeftThumbstickLeft);
        }

        public static bool PressedRight(int index)
        {
            return KeyPressed(Keys.Right) || PressedButton(index, Buttons.DPadRight) || PressedButton(index, Buttons.LeftThumbstickRight);
        }

        /// <summary>
        /// The lane whose fret or pad was pressed this frame, -1 for none.
        /// </summary>
        public static int GetControlKeyIndex(int index)
        {
            for (int i = 0; i < m_fretKeys.Length; i++)
            {
                if (KeyPressed(m_fretKeys[i]) || PressedButton(index, m_fretButtons[(int)m_type][i]))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The gamepad that pressed A or Start this frame; -1 when none did, as for the keyboard.
        /// </summary>
        public static int DetectInput()
        {
            for (int i = 0; i < m_pads.Length; i++)
            {
                if (PressedButton(i, Buttons.A) || PressedButton(i, Buttons.Start))
                {
                    return i;
                }
            }
            return -1;
        }

        public static bool ControlConn(int index)
        {
            foreach (int i in Pads(index))
            {
                if (m_pads[i].IsConnected)
                {
                    return true;
                }
            }
            return false;
        }

        public static int ControllerType()
        {
            return (int)m_type;
        }

        public static void SetController(CONTROLLER_TYPE type)
        {
            m_type = type;
        }

        public static void SetFlatVibration(int index, float amount)
        {
            foreach (int i in Pads(index))
            {
                if (m_pads[i].IsConnected)
                {
                    GamePad.SetVibration(i, amount, amount);
                }
            }
        }

        private static IEnumerable<int> Pads(int index)
        {
            if (index >= 0)
            {
                return new int[] { index };
            }
            return new int[] { 0, 1, 2, 3 };
        }
    }
}
