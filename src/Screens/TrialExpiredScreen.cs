/*
 * Shows the trial-expired backdrop with PURCHASE and EXIT buttons. It ignores button input for the
 * first 1000 ms of updates and pops itself once the game reports it is no longer a trial.
 */
using Renderer;
using Parser;
using Player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Screens
{
    public class TrialExpiredScreen : Screen
    {
        private RenderSprite m_backdrop = null;
        private ButtonManager m_buttonManager = null;
        /// <summary>
        /// Milliseconds added in Update. It stops growing once it reaches 1000, which is also when
        /// HandleInput starts passing input to the buttons.
        /// </summary>
        private int quickTimer = 0;

        public TrialExpiredScreen()
            : base(false, false, false)
        {
            m_backdrop = SpriteManager.GetSprite("images/backdrops/trialExpire", SceneRenderer.GetScreenDim() / 2.0f, 0.0f);

            m_buttonManager = new ButtonManager();
            RenderSprite sprite = SpriteManager.GetSprite("images/menus/blankbutton", Vector2.Zero, 0.999f);
            // PURCHASE is tinted with the game's purchase color and placed 50 units below the
            // screen center.
            sprite.Color = PrototypeDefense.Game1.GetPurchaseColor();
            m_buttonManager.AddButton(new BouncyButton(SceneRenderer.GetScreenDim() / 2.0f - new Vector2(0, -50), sprite
              , "PURCHASE", Purchase, new Vector2(1, 0)));
            m_buttonManager.AddButton(new BouncyButton(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", Vector2.Zero, 0.999f)
              , "EXIT", Exit, new Vector2(1, 0)));
            m_buttonManager.Enter();
        }
        public void Exit()
        {
            PrototypeDefense.Game1.ExitGame();
        }
        public void Purchase()
        {
            // Opens the purchase screen for the controller that is driving the menus.
            PrototypeDefense.Game1.ShowPurchaseScreen(ControlManager.ActiveMenuIndex);
        }

        public override void Draw(TimeTracker gameTime)
        {
            m_backdrop.Draw(gameTime);
            m_buttonManager.Draw(gameTime);
        }

        public override void HandleInput(TimeTracker gameTime)
        {
            if (quickTimer >= 1000)
            {
                m_buttonManager.HandleInput(gameTime);
            }
        }

        public override void Update(TimeTracker gameTime)
        {
            if (quickTimer < 1000)
            {
                quickTimer += gameTime.ElapsedMilli;
            }

            m_buttonManager.Update(gameTime);

           // Checked on every update, so as soon as the game reports it is no longer a trial, this
           // screen pops itself.
           if (PrototypeDefense.Game1.IsTrial() == false)
           {
               PrototypeDefense.Game1.PopScreen("");
           }
        }
    }
}
