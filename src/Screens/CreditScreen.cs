/*
 * Shows a credits screen made of a background sprite, a title and the music credits, all drawn at
 * fixed positions each frame. It has no timing state, so Update does nothing. Input is read only
 * from the active menu controller: back or B calls Game1.PopScreen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Renderer;

namespace Screens
{
    /// <summary>
    /// Names the music the game plays; it opens over the menu, and back returns to it.
    /// </summary>
    public class CreditScreen : Screen
    {
        private RenderSprite m_bg;

        public CreditScreen() : base(false, false, false)
        {
            // Centred on the screen (half of GetScreenDim) at depth -10; a sprite with a higher
            // depth draws in front of it.
            m_bg = SpriteManager.GetSprite("images/menus/levelselectbg", SceneRenderer.GetScreenDim() / 2.0f, -10.0f);
        }

        public override void Draw(TimeTracker gameTime)
        {
            m_bg.Draw(gameTime);
            // DrawString goes through SceneRenderer, so this text draws above all sprites, the
            // background included.
            SceneRenderer.DrawString(fonts.gamefont, "CREDITS", new Vector2(150, 120), Color.White);
            SceneRenderer.DrawString(fonts.Normal, "Music\n\n\"Vibe Ace\"  (music/incompletech)\n\"techtalk\"  (music/audionaughtix)",
                new Vector2(150, 200), Color.White);
        }

        public override void HandleInput(TimeTracker gameTime)
        {
            // Both the back button and the B button are checked, so either one leaves the screen.
            if (ControlManager.PressedBackButton(ControlManager.ActiveMenuIndex) ||
                ControlManager.PressedButton(ControlManager.ActiveMenuIndex, Buttons.B))
            {
                PrototypeDefense.Game1.PopScreen("");
            }
        }

        public override void Update(TimeTracker gameTime)
        {
        }
    }
}
