/*
 * Shows a war-room scene with a warning that storage can't be reached, and a panel holding
 * CONTINUE and CANCEL buttons. The constructor builds every sprite, two animated characters and
 * the button manager. HandleInput forwards input to the buttons, and Update advances the
 * characters and buttons. Each button's handler pops screens and then creates the next screen.
 */
using Renderer;
using Player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Screens
{
    public class ConfirmNoSaveScreen : Screen
    {
        private ButtonManager m_ButtonManager;

        private RenderSprite m_bg;

        private RenderSprite m_speaker;
        private RenderSprite[] m_spotlight;

        private RenderSprite m_characters;

        private Skeleton.CharacterManager m_science;
        private Skeleton.CharacterManager m_leader;

        private RenderSprite backdropThing;

        private bool m_bLoadedOptions;

        /// <summary>
        /// Stays true until the first Draw, so the characters' DrawUpdater runs once.
        /// </summary>
        private bool b = true;

        public ConfirmNoSaveScreen() : base(false, false, false)
        {
            m_bLoadedOptions = false;
            m_science = new Skeleton.CharacterManager("outfits/others/commander/outfit");
            m_science.SetAnimation((int)Skeleton.AnimTypes.TALK, 0);
            m_science.WorldPosition = new Vector2(750, 562);
            m_science.Depth = -3.1f;
            m_science.SetWorldScale(0.55f);

            m_leader = new Skeleton.CharacterManager("outfits/others/colonel/outfit");
            m_leader.SetWorldScale(0.52f);
            m_leader.SetAnimation((int)Skeleton.AnimTypes.WATCH, 0);
            m_leader.Mirror = true;
            m_leader.WorldPosition = new Vector2(1075, 562);
            m_leader.Depth = -3.1f;

            m_bg = SpriteManager.GetSprite("images/menus/warRoom/bg", SceneRenderer.GetScreenDim() / 2.0f, -10.0f);

            m_spotlight = new RenderSprite[3];
            m_spotlight[0] = SpriteManager.GetSprite("images/menus/warRoom/spotlight", Vector2.Zero, -2.3f);
            // The first spotlight is placed at x 640 with y equal to half its scaled height. The
            // other two spotlights reuse that same height for their y.
            m_spotlight[0].Position = new Vector2(640, m_spotlight[0].SurfaceScale.Y / 2.0f);
            m_spotlight[1] = SpriteManager.GetSprite("images/menus/warRoom/spotlight", new Vector2(200, m_spotlight[0].SurfaceScale.Y / 2.0f), -2.0f);
            m_spotlight[2] = SpriteManager.GetSprite("images/menus/warRoom/spotlight", new Vector2(1080, m_spotlight[0].SurfaceScale.Y / 2.0f), -2.1f);
            m_spotlight[0].Alpha = 0.5f;
            m_spotlight[1].Alpha = 0.5f;
            m_spotlight[2].Alpha = 0.5f;

            m_speaker = SpriteManager.GetSprite("images/menus/warRoom/speaker", new Vector2(370, SceneRenderer.GetScreenDim().Y), -1.0f);
            // The speaker is shrunk to 95% before its origin is set, so the origin uses the
            // shrunken height: left edge, vertical middle. It is placed at the bottom of the
            // screen.
            m_speaker.SurfaceScale = m_speaker.SurfaceScale * 0.95f;
            m_speaker.Origin = new Vector2(0, m_speaker.SurfaceScale.Y / 2.0f);

            m_characters = SpriteManager.GetSprite("images/menus/warRoom/characters", new Vector2(940, 362), -3.0f);

            m_ButtonManager = new ButtonManager();


            backdropThing = SpriteManager.GetSprite("images/menus/blankbutton", SceneRenderer.GetScreenDim() / 2.0f - new Vector2(0, 120), 0.0f);
            // The panel behind the message and buttons is four times as wide and twice as tall as
            // a blank button, centered 120 units above the screen center.
            backdropThing.SurfaceScale = new Vector2(backdropThing.SurfaceScale.X * 4, backdropThing.SurfaceScale.Y * 2);

            RenderSprite texture = SpriteManager.GetSprite("images/menus/blankbutton", Vector2.Zero, 0.5f);
            // CONTINUE sits 20 units above the screen center and calls StartGame. CANCEL calls
            // ResetController.
            m_ButtonManager.AddButton(new BouncyButton(SceneRenderer.GetScreenDim() / 2.0f - new Vector2(0, 20), texture
                , "CONTINUE", StartGame, new Vector2(1, 0)));
            texture = SpriteManager.GetSprite("images/menus/blankbutton", Vector2.Zero, 0.5f);
            m_ButtonManager.AddButton(new BouncyButton(new Vector2(0, 20), texture
                , "CANCEL", ResetController, new Vector2(1, 0)));
            m_ButtonManager.Enter();
        }

        /// <summary>
        /// Pops a screen, calls the save-failure display, pops again and then creates a MenuScreen.
        /// The new object is not stored, so whatever it does comes from its constructor.
        /// </summary>
        public void StartGame()
        {
            PrototypeDefense.Game1.PopScreen("");
            PrototypeDefense.Game1.DisplaySaveFailure();
            PrototypeDefense.Game1.PopScreen("");
            new MenuScreen();
        }
        /// <summary>
        /// Pops this screen once and creates a StartScreen with false, which is likewise not
        /// stored.
        /// </summary>
        public void ResetController()
        {
            PrototypeDefense.Game1.PopScreen("");
            new StartScreen(false);
        }

        public override void Draw(TimeTracker gameTime)
        {
            backdropThing.Draw(gameTime);
            // Each line is centered by subtracting half its width. The three lines sit 180, 140
            // and 100 units above the screen center, 40 apart.
            string s = "Unable to access storage device.";
            SceneRenderer.DrawString(fonts.Comic, s, SceneRenderer.GetScreenDim() / 2.0f - new Vector2(SceneRenderer.GetStringWidth(fonts.Comic, s) / 2, 180), Color.Black);
            s = "If you continue your progress will not be saved.";
            SceneRenderer.DrawString(fonts.Comic, s, SceneRenderer.GetScreenDim() / 2.0f - new Vector2(SceneRenderer.GetStringWidth(fonts.Comic, s) / 2, 140), Color.Black);
            s = "Are you sure you wish to continue?";
            SceneRenderer.DrawString(fonts.Comic, s, SceneRenderer.GetScreenDim() / 2.0f - new Vector2(SceneRenderer.GetStringWidth(fonts.Comic, s) / 2, 100), Color.Black);
            if (b)
            {
                m_science.DrawUpdater(gameTime);
                m_leader.DrawUpdater(gameTime);
                b = false;
            }
            m_science.Draw(gameTime);
            m_leader.Draw(gameTime);
            m_ButtonManager.Draw(gameTime);
            m_bg.Draw(gameTime);
            m_spotlight[0].Draw(gameTime);
            m_spotlight[1].Draw(gameTime);
            m_spotlight[2].Draw(gameTime);
            m_speaker.Draw(gameTime);
            m_characters.Draw(gameTime);
        }

        public override void HandleInput(TimeTracker gameTime)
        {
            m_ButtonManager.HandleInput(gameTime);
        }

        /// <summary>
        /// Characters and buttons advance every frame, while only the buttons receive input in
        /// HandleInput.
        /// </summary>
        public override void Update(TimeTracker gameTime)
        {
            m_science.Update(gameTime);
            m_leader.Update(gameTime);
            m_ButtonManager.Update(gameTime);
        }
    }
}
