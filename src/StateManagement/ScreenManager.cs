using System.Collections.Generic;
using System.Linq;
using Screens;

namespace PrototypeDefense.StateManagement
{
    /// <summary>
    /// The stack of screens; only the top one runs.
    /// </summary>
    public static class ScreenManager
    {
        private static List<Screen> m_lScreens = new List<Screen>();

        public static Screen Top
        {
            get { return m_lScreens.LastOrDefault(); }
        }

        public static void Push(Screen screen)
        {
            m_lScreens.Add(screen);
        }

        /// <summary>
        /// Removes the top screen and hands the info to the one below; nothing on an empty stack.
        /// </summary>
        public static void Pop(string applicatorInfo)
        {
            if (m_lScreens.Count == 0)
            {
                return;
            }
            m_lScreens.RemoveAt(m_lScreens.Count - 1);
            if (Top != null)
            {
                Top.OnRegainFocus(applicatorInfo);
            }
        }
    }
}
