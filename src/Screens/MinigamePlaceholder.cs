/*
 * Shows a fixed message over a backdrop until Start is pressed on the active menu controller, or
 * until that controller is disconnected and no keyboard is present. It then pops itself with the
 * string "WonRoundContinue". Update and OnRegainFocus do nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Renderer;
using PrototypeDefense;

namespace Screens
{
    public class MinigamePlaceholder : Screen
    {
        private RenderSprite m_bg;

        private string m_text;

        public MinigamePlaceholder(string text)
            : base(false, false, false)
        {
            m_text = text;

            m_bg = SpriteManager.GetSprite("images/backdrops/bg", SceneRenderer.GetScreenDim() / 2.0f, -10.0f);

            // A garbage collection is forced once, when the screen is built.
            System.GC.Collect();
        }

        public override void Draw(TimeTracker gameTime)
        {
            m_bg.Draw(gameTime);

            SceneRenderer.DrawString(fonts.gamefont, m_text, new Vector2(100, 400), Color.White);
        }

        public override void HandleInput(TimeTracker gameTime)
        {
            if( ControlManager.PressedStart( ControlManager.ActiveMenuIndex ) ||
                (!ControlManager.ControlConn( ControlManager.ActiveMenuIndex ) && !ControlManager.HasKeyboard) )
            {
                Game1.PopScreen("WonRoundContinue");
            }
        }

        public override void Update(TimeTracker gameTime)
        {

        }

		public override void OnRegainFocus(string applicatorInfo)
		{
		}
	}
}
