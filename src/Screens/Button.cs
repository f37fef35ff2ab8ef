using Microsoft.Xna.Framework;
using Renderer;

namespace Screens
{
    /// <summary>
    /// An entry of a ButtonManager. Position is the button's own, for the first one of a list its
    /// place and for the later ones an offset; GlobalPosition is where the manager put it.
    /// </summary>
    public abstract class Button
    {
        /// <summary>
        /// How far down the next button of the list goes.
        /// </summary>
        protected float m_fHeight;

        public Button(Vector2 pos)
        {
            Position = pos;
            GlobalPosition = pos;
        }

        public Vector2 Position { get; set; }

        public Vector2 GlobalPosition { get; set; }

        public bool Disabled { get; private set; }

        public float Height
        {
            get { return m_fHeight; }
        }

        public void Disable()
        {
            Disabled = true;
        }

        public abstract void Activate();

        public abstract void Draw(TimeTracker gameTime);

        public abstract void Deselect();

        public abstract void Select(bool firstSelect);

        /// <summary>
        /// Starts the motion onto the screen; index is the place in the list.
        /// </summary>
        public abstract void Enter(int index);

        public abstract void Exit(int index);

        public abstract void Update(TimeTracker gameTime);

        public abstract bool IsMoving();
    }
}
