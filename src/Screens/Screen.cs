using PrototypeDefense.StateManagement;
using Renderer;

namespace Screens
{
    /// <summary>
    /// A screen of the game. A new screen goes on top of the stack, and only the top one handles
    /// input, updates and draws.
    /// </summary>
    public abstract class Screen
    {
        /// <summary>
        /// Every screen passes false for all three flags.
        /// </summary>
        public Screen(bool isPopup, bool drawBelow, bool updateBelow)
        {
            ScreenManager.Push(this);
        }

        public abstract void Draw(TimeTracker gameTime);

        public abstract void Update(TimeTracker gameTime);

        public abstract void HandleInput(TimeTracker gameTime);

        /// <summary>
        /// Called when the screen above is popped, with the string it was popped with.
        /// </summary>
        public virtual void OnRegainFocus(string applicatorInfo)
        {
        }
    }
}
