using Microsoft.Xna.Framework;
using Renderer;

namespace Screens
{
    /// <summary>
    /// A main-menu button: it slides in from the left, and its list grows upward from the first
    /// button so that the later ones stay on screen.
    /// </summary>
    public class BouncyButtonSide : BouncyButton
    {
        public BouncyButtonSide(Vector2 pos, RenderSprite sprite, string text, SelectFunc fActivate)
            : this(pos, sprite, text, null, fActivate)
        {
        }

        public BouncyButtonSide(Vector2 pos, RenderSprite sprite, string lowerLine, string upperLine, SelectFunc fActivate)
            : base(pos, sprite, lowerLine, upperLine, fActivate, new Vector2(-1, 0))
        {
            m_fHeight = -m_fHeight;
        }
    }
}
