/*
 * Screen showing a backdrop and six character models in a row, all switched together to the
 * animation picked by the pressed control key, while background music plays. The characters are
 * built once in the constructor. Update does nothing, so each frame's work on them happens in
 * Draw. The back button leaves to a menu screen.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Skeleton;
using Renderer;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Weapons;
using Enemies;
using Player;
using MathTools;
using MusicPlayer;
using PrototypeDefense;

namespace Screens
{
    public class DanceScreen : Screen
    {
        private List<CharacterManager> m_characers;
        private RenderSprite m_bg;

        public DanceScreen()
            : base(false, false, false)
        {
            Mp3MusicPlayer.Initialize("music/audionaughtix/techtalk", true, false);

            m_characers = new List<CharacterManager>();

            // The backdrop is centred on the screen.
            m_bg = SpriteManager.GetSprite("images/backdrops/bg", SceneRenderer.GetScreenDim()/2.0f,0);

            // The models sit at y 460, spaced 200 apart from x 200 to x 1200, and each starts on
            // animation 0.
            m_characers.Add(new CharacterManager("outfits/enemies/alien/outfit"));
            m_characers.Last().WorldPosition = new Vector2(200, 460);
            m_characers.Last().SetAnimation(0, 0);

            m_characers.Add(new CharacterManager("outfits/enemies/bull/outfit"));
            m_characers.Last().WorldPosition = new Vector2(400, 460);
            m_characers.Last().SetAnimation(0, 0);

            m_characers.Add(new CharacterManager("outfits/allies/laser/outfit"));
            m_characers.Last().WorldPosition = new Vector2(600, 460);
            m_characers.Last().SetAnimation(0, 0);

            m_characers.Add(new CharacterManager("outfits/allies/pizza/outfit"));
            m_characers.Last().WorldPosition = new Vector2(800, 460);
            m_characers.Last().SetAnimation(0, 0);

            m_characers.Add(new CharacterManager("outfits/allies/pyro/outfit"));
            m_characers.Last().WorldPosition = new Vector2(1000, 460);
            m_characers.Last().SetAnimation(0, 0);

            m_characers.Add(new CharacterManager("outfits/enemies/bigAlien/outfit"));
            m_characers.Last().WorldPosition = new Vector2(1200, 460);
            m_characers.Last().SetAnimation(0, 0);
        }

        public override void Draw(TimeTracker gameTime)
        {
            m_bg.Draw(gameTime);

            // DrawUpdater runs on each character just before it is drawn, since Update does
            // nothing.
            for (int i = 0; i < m_characers.Count(); ++i)
            {
                m_characers[i].DrawUpdater(gameTime);
                m_characers[i].Draw(gameTime);
            }
        }

        public override void Update(TimeTracker gameTime)
        {

        }

        public override void HandleInput(TimeTracker gameTime)
        {
            // Negative results are ignored. Any other value is used directly as the animation
            // index for every model.
            int count=ControlManager.GetControlKeyIndex(ControlManager.ActiveMenuIndex);
            if (count >= 0)
            {
                foreach(var c in m_characers)
                {
                    c.SetAnimation(count, 200);
                }
            }

            if (ControlManager.PressedBackButton(ControlManager.ActiveMenuIndex))
            {
                // Leaves this screen and builds a menu screen. The new instance is not stored
                // here.
                Game1.PopScreen("");
                new MenuScreen();
            }
        }


    }

}
