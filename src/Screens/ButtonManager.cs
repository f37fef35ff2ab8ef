using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Renderer;

namespace Screens
{
    /// <summary>
    /// A list of buttons with one selected. Down and Right select the next button, Up and Left the
    /// previous one, wrapping at the ends; activate or start runs the selected button unless it is
    /// disabled.
    /// </summary>
    public class ButtonManager
    {
        private List<Button> m_lButtons = new List<Button>();
        private int m_iSelectedIndex = -1;
        private bool m_bFlippedUp;
        private bool m_bFlippedDown;

        public int SelectedIndex
        {
            get { return m_iSelectedIndex; }
        }

        public int MaxIndex
        {
            get { return m_lButtons.Count - 1; }
        }

        /// <summary>
        /// The first button is selected; each later one is placed below the one before it, its
        /// own position an offset.
        /// </summary>
        public void AddButton(Button button)
        {
            if (m_lButtons.Count == 0)
            {
                m_lButtons.Add(button);
                SelectIndex(0);
                return;
            }
            Button previous = m_lButtons.Last();
            button.GlobalPosition = previous.GlobalPosition + new Vector2(0, previous.Height) + button.Position;
            m_lButtons.Add(button);
        }

        public void SelectIndex(int index)
        {
            Deselect();
            m_iSelectedIndex = index;
            m_lButtons[index].Select(true);
        }

        public void Deselect()
        {
            if (m_iSelectedIndex >= 0)
            {
                m_lButtons[m_iSelectedIndex].Deselect();
            }
            m_iSelectedIndex = -1;
        }

        /// <summary>
        /// The last move went past the last button to the first.
        /// </summary>
        public bool JustFlippedUp()
        {
            return m_bFlippedUp;
        }

        /// <summary>
        /// The last move went before the first button to the last.
        /// </summary>
        public bool JustFlippedDown()
        {
            return m_bFlippedDown;
        }

        public void HandleInput(TimeTracker gameTime)
        {
            m_bFlippedUp = false;
            m_bFlippedDown = false;
            int index = ControlManager.ActiveMenuIndex;
            // A list that grows upward goes the other way for Down and Up.
            int step = m_lButtons.Count > 1 && m_lButtons[1].GlobalPosition.Y < m_lButtons[0].GlobalPosition.Y ? -1 : 1;
            if (ControlManager.PressedDown(index) || ControlManager.PressedRight(index))
            {
                Move(step);
            }
            else if (ControlManager.PressedUp(index) || ControlManager.PressedLeft(index))
            {
                Move(-step);
            }
            else if ((ControlManager.PressedActivate(index) || ControlManager.PressedStart(index)) && m_iSelectedIndex >= 0 && !m_lButtons[m_iSelectedIndex].Disabled)
            {
                m_lButtons[m_iSelectedIndex].Activate();
            }
        }

        private void Move(int step)
        {
            int next = m_iSelectedIndex + step;
            if (next > MaxIndex)
            {
                next = 0;
                m_bFlippedUp = true;
            }
            else if (next < 0)
            {
                next = MaxIndex;
                m_bFlippedDown = true;
            }
            Deselect();
            m_iSelectedIndex = next;
            m_lButtons[next].Select(false);
        }

        public void Enter()
        {
            for (int i = 0; i < m_lButtons.Count; i++)
            {
                m_lButtons[i].Enter(i);
            }
        }

        public void Exit()
        {
            for (int i = 0; i < m_lButtons.Count; i++)
            {
                m_lButtons[i].Exit(i);
            }
        }

        public bool IsMoving()
        {
            return m_lButtons.Any(b => b.IsMoving());
        }

        public void Update(TimeTracker gameTime)
        {
            foreach (Button b in m_lButtons)
            {
                b.Update(gameTime);
            }
        }

        public void Draw(TimeTracker gameTime)
        {
            foreach (Button b in m_lButtons)
            {
                b.Draw(gameTime);
            }
        }
    }
}
