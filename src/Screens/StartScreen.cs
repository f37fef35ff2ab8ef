/*
 * Runs the war-room title screen: two animated characters in front of layered background sprites,
 * and a single bouncy button. Pressing the button calls StartGame, which records which controller
 * was used and sends the button off screen. Update waits until that exit motion ends, then pops
 * the screen and opens either the main menu or a no-save confirmation. HandleInput also loads the
 * global options once, on the first activate or start press from the active controller.
 */
using Microsoft.Xna.Framework;
using Renderer;

namespace Screens
{
   public class StartScreen : Screen
   {
       private ButtonManager m_ButtonManager;
       private bool m_bRoundActive;

       private RenderSprite m_bg;
       private RenderSprite m_speaker;
       private RenderSprite[] m_spotlight;
       private RenderSprite m_characters;

       private Skeleton.CharacterManager m_science;
       private Skeleton.CharacterManager m_leader;

       private bool m_bLoadedOptions;

       /// <summary>
       /// isFirst picks the button: either the press-A prompt, or a double-width blank button with
       /// two lines of text asking for a Start press.
       /// </summary>
       public StartScreen(bool isFirst) : base ( false, false, false )
       {
           m_bLoadedOptions = false;

           m_science = new Skeleton.CharacterManager("outfits/others/commander/outfit");
           m_science.SetAnimation(7, 0);
           m_science.WorldPosition = new Vector2(750, 562);
           m_science.Depth = -3.1f;
           m_science.SetWorldScale(.55f);

           m_leader = new Skeleton.CharacterManager("outfits/others/colonel/outfit");
           m_leader.SetWorldScale(.52f);
           m_leader.SetAnimation(9, 0);
           m_leader.Mirror = true;
           m_leader.WorldPosition = new Vector2(1075, 562);
           m_leader.Depth = -3.1f;
          

           m_bg = SpriteManager.GetSprite("images/menus/warRoom/bg", SceneRenderer.GetScreenDim() / 2, -10);
           
           m_spotlight = new RenderSprite[3];
           // The first spotlight is created at a zero position and moved afterwards, because its
           // own height is needed to place it. The other two reuse that height, so all three share
           // the same Y.
           m_spotlight[0] = SpriteManager.GetSprite("images/menus/warRoom/spotlight", new Vector2(), -2.3f);
           m_spotlight[0].Position = new Vector2(640, m_spotlight[0].SurfaceScale.Y / 2);
           m_spotlight[1] = SpriteManager.GetSprite("images/menus/warRoom/spotlight", new Vector2(200, m_spotlight[0].SurfaceScale.Y / 2), -2);
           m_spotlight[2] = SpriteManager.GetSprite("images/menus/warRoom/spotlight", new Vector2(1080, m_spotlight[0].SurfaceScale.Y / 2), -2.1f);
           m_spotlight[0].Alpha = .5f;
           m_spotlight[1].Alpha = .5f;
           m_spotlight[2].Alpha = .5f;

           m_speaker = SpriteManager.GetSprite("images/menus/warRoom/speaker", new Vector2(370, SceneRenderer.GetScreenDim().Y), -1);
           // Scaling comes before the origin is set, so the origin lands at half the scaled height
           // on the sprite's left edge.
           m_speaker.SurfaceScale = m_speaker.SurfaceScale * .95f;
           m_speaker.Origin = new Vector2(0, m_speaker.SurfaceScale.Y / 2);

           m_characters = SpriteManager.GetSprite("images/menus/warRoom/characters", new Vector2(940, (150 + 212)), -3);
          
           m_bRoundActive = false;
           m_ButtonManager = new ButtonManager();
           RenderSprite buttonSprite;

           if (isFirst)
           {
               buttonSprite = SpriteManager.GetSprite("images/menus/PressA", new Vector2(), .5f);
               m_ButtonManager.AddButton(new BouncyButton(SceneRenderer.GetScreenDim() / 2 - new Vector2(0, 50), buttonSprite, "", StartGame, new Vector2(1, 0)));
           }
           else
           {
               buttonSprite = SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), .5f);
               buttonSprite.SurfaceScale = new Vector2(buttonSprite.SurfaceScale.X * 2, buttonSprite.SurfaceScale.Y);
               m_ButtonManager.AddButton(new BouncyButton(SceneRenderer.GetScreenDim() / 2 - new Vector2(0, 50), buttonSprite, "controller you wish to use", "Press Start on the", StartGame, new Vector2(1, 0)));
           }
           
           m_ButtonManager.Enter();
           // No controller is chosen yet. StartGame later stores the one that pressed, and
           // HandleInput reads presses through this index.
           ControlManager.ActiveMenuIndex = -1;
           PrototypeDefense.Game1.ResetSaveState();        
       }

       public void StartGame()
       {
           // Called by the button. Marking the round active stops further button input. The call
           // also captures the triggering controller and starts the exit motion that Update waits
           // on.
           m_bRoundActive = true;
           ControlManager.ActiveMenuIndex = ControlManager.DetectInput();
           m_ButtonManager.Exit();
       }

       public override void Draw(TimeTracker gameTime)
       {
           // On the first Draw only, each character gets one DrawUpdater call before drawing. The
           // flag declared at the end of the class is then cleared for good.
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
           if (!m_bRoundActive)
           {
               m_ButtonManager.HandleInput(gameTime);
           }

           if (ControlManager.PressedActivate(ControlManager.ActiveMenuIndex) || ControlManager.PressedStart(ControlManager.ActiveMenuIndex))
           {
               // Global options load at most once per screen instance.
               if (!m_bLoadedOptions)
               {
                   PrototypeDefense.Game1.LoadGlobalOptions();
                   m_bLoadedOptions = true;
               }
           }
       }

       public override void Update(TimeTracker gameTime)
       {
           m_science.Update(gameTime);
           m_leader.Update(gameTime);
           m_ButtonManager.Update(gameTime);
           // The screen is left only after StartGame has run and the button has finished moving.
           // It pops itself, then constructs the menu screen, or the no-save confirmation when
           // saving is not possible.
           if (m_bRoundActive && !m_ButtonManager.IsMoving())
           {
               PrototypeDefense.Game1.PopScreen("");
               if ( PrototypeDefense.Game1.CanSave() )
               {
                   new MenuScreen();
               }
               else
               {
                   new ConfirmNoSaveScreen();
               }
           }
       }

       private bool b = true;
   }
}
