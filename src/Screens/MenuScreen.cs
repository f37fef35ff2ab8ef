/*
 * Runs the game's main menu. The constructor lays out a war-room scene, a welcome banner and four
 * button sets, and Update animates the scene while counting down an input delay. Main-menu choices
 * do one of two things: they set a mode flag, which HandleInput and Draw read to route input to
 * the difficulty, controller or new-game confirmation overlay, or they store the next screen's
 * constructor in exitFunc and call ButtonsExit. Once m_bRoundActive is set and the main buttons
 * stop moving, Update pops this screen and runs exitFunc. A new game goes through the main menu,
 * an optional confirmation, difficulty and then controller; loading or a challenge goes straight
 * to controller choice.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Renderer;
using PrototypeDefense;
using System.Collections.Generic;
using System.Linq;
using MusicPlayer;
using Skeleton;
using System;
using PrototypeDefense.StateManagement;

namespace Screens
{
	public class MenuScreen : Screen
	{
		/// <summary>
		/// Main-menu buttons; the three managers below hold the controller, difficulty and new-game
		/// confirmation choices, which are shown as overlays.
		/// </summary>
		private ButtonManager m_ButtonManager;
		private ButtonManager m_ButtonManagerControls;
		private ButtonManager m_ButtonManagerDifficulty;
        private ButtonManager m_ButtonManagerConfirm;

		public delegate void SelectFunc();
		/// <summary>
		/// Constructs the next screen; Update calls it after popping this one, and every method
		/// here that calls ButtonsExit assigns it first.
		/// </summary>
		private SelectFunc exitFunc;
		/// <summary>
		/// Set by ButtonsExit; once true, main-menu input stops and Update leaves the screen as
		/// soon as the main buttons finish moving.
		/// </summary>
		private bool m_bRoundActive;

		private RenderSprite m_bg;
		private RenderSprite m_speaker;
		private RenderSprite[] m_spotlight;
		private RenderSprite m_characters;
        private RenderSprite newGameConfirmBg;

		private CharacterManager m_science;
		private CharacterManager m_leader;

		/// <summary>
		/// Level handed to LoadLevelFunc; 0 means a fresh game, which resets saved progress.
		/// </summary>
		private int m_iLevelLoad;

		/// <summary>
		/// Mode flags, checked in the order difficulty, weapon (controller), confirmation by both
		/// Draw and HandleInput; with none set, the main buttons take input.
		/// </summary>
		private bool m_bSelectingWeapon;
		private bool m_bSelectingDifficulty;

		/// <summary>
		/// Milliseconds left before HandleInput accepts input; reset to 500 whenever a sub-menu
		/// opens, so each overlay ignores input for half a second.
		/// </summary>
		private int waitTime;
		/// <summary>
		/// Trial state when this menu was built; Update compares it with the live state to notice a
		/// purchase.
		/// </summary>
		private bool isTrial;
		private bool m_bChallenge;
		private bool m_bConfirming;

		/// <summary>
		/// Phase in radians, kept below 2π, driving the speaker's squash and stretch.
		/// </summary>
		private float warpTimer;

		private List<Spotlight> m_lLights;

		private RenderSprite m_gamerPic;
		private string m_welcomeText;
		private RenderSprite[] m_welcomeBoxes;

		public MenuScreen() : base(false, false, false)
		{
			m_welcomeText = "Welcome " + Game1.GetPlayerName() + "!";
			m_gamerPic = null;
			m_welcomeBoxes = null;

			// The banner is dropped when the name is empty or the font lacks a glyph for it;
			// m_gamerPic then stays null and Draw skips the whole banner.
			if (!SceneRenderer.FontHasCharacters(fonts.bouncefont, m_welcomeText) || Game1.GetPlayerName().Length == 0)
  		  {
    		  m_welcomeText = "";
  		  }
			else
			{
				// The box is built from a gray image cut in three: a 102-pixel left cap, a 1-pixel
				// middle column stretched to fit the text, and a 102-pixel right cap. For text 200
				// wide, firstBoxWidth is 280 and the middle strip is 280 - 204 + 30 = 106.
				float firstBoxWidth = SceneRenderer.GetStringWidth(fonts.bouncefont, m_welcomeText) + 80.0f;
				float rightPosition = SceneRenderer.GetScreenSafeArea().Right - firstBoxWidth + 40.0f;

				m_gamerPic = SpriteManager.GetSprite(SpriteManager.SPECIAL_PAGE_NAME_GAMERPIC,
					new Vector2(rightPosition, 105.0f), 2000.0f);

				m_welcomeBoxes = new RenderSprite[3];
				m_welcomeBoxes[0] = SpriteManager.GetSprite("images/menus/grayBox", new Rectangle(0, 0, 102, 82),
					new Vector2(rightPosition, 105.0f), 1999.0f);
				float middleBoxWidth = (firstBoxWidth - 204.0f) + 30.0f;
				// The middle strip is placed at rightPosition plus half the left cap's WidthScale
				// plus half its own width; the right cap goes 51 pixels, half its 102-pixel width,
				// past the strip's end.
				m_welcomeBoxes[1] = SpriteManager.GetSprite("images/menus/grayBox", new Rectangle(102, 0, 1, 82),
					new Vector2(rightPosition + m_welcomeBoxes[0].WidthScale / 2.0f + middleBoxWidth / 2.0f, 105.0f), 1999.0f);
				// Only the width is replaced, so the 1-pixel column stretches horizontally to
				// middleBoxWidth and keeps its height.
				m_welcomeBoxes[1].SurfaceScale = new Vector2(middleBoxWidth, m_welcomeBoxes[1].SurfaceScale.Y);
				m_welcomeBoxes[2] = SpriteManager.GetSprite("images/menus/grayBox", new Rectangle(103, 0, 102, 82),
					new Vector2(rightPosition + m_welcomeBoxes[0].WidthScale / 2.0f + middleBoxWidth + 51.0f, 105.0f), 1999.0f);
			}

            warpTimer = 0.0f;
			m_bChallenge = false;

			waitTime = 500;

			isTrial = Game1.IsTrial();

			m_bSelectingWeapon = false;

			m_bSelectingDifficulty = false;
            m_bConfirming = false;

			m_iLevelLoad = 0;

			m_science = new CharacterManager("outfits/others/commander/outfit");
			m_science.SetAnimation(7, 0);
			m_science.AnimSpeed = 0.5f;
			m_science.WorldPosition = new Vector2(750.0f, 562.0f);
			m_science.Depth = -3.1f;
			m_science.SetWorldScale(0.55f);

			m_leader = new CharacterManager("outfits/others/colonel/outfit");
			m_leader.SetWorldScale(0.52f);
			m_leader.SetAnimation(9, 0);
			m_leader.Mirror = true;
			m_leader.WorldPosition = new Vector2(1075.0f, 562.0f);
			m_leader.Depth = -3.1f;

			m_bg = SpriteManager.GetSprite("images/menus/warRoom/bg", SceneRenderer.GetScreenDim() / 2.0f, -10.0f);

			m_spotlight = new RenderSprite[3];
			m_spotlight[0] = SpriteManager.GetSprite("images/menus/warRoom/spotlight", new Vector2(0.0f, 0.0f), -2.3f);
			// Placed at x 640 and moved down by half its own height; the other two spotlights
			// reuse that y.
			m_spotlight[0].Position = new Vector2(640.0f, m_spotlight[0].SurfaceScale.Y / 2.0f);

			m_spotlight[1] = SpriteManager.GetSprite("images/menus/warRoom/spotlight", new Vector2(200.0f, m_spotlight[0].SurfaceScale.Y / 2.0f), -2.0f);
			m_spotlight[2] = SpriteManager.GetSprite("images/menus/warRoom/spotlight", new Vector2(1080.0f, m_spotlight[0].SurfaceScale.Y / 2.0f), -2.1f);
			// All three start at half opacity, and Update fades them to zero.
			m_spotlight[0].Alpha = 0.5f;
			m_spotlight[1].Alpha = 0.5f;
			m_spotlight[2].Alpha = 0.5f;

			m_speaker = SpriteManager.GetSprite("images/menus/warRoom/speaker", new Vector2(370, SceneRenderer.GetScreenDim().Y), -1.0f);
			m_speaker.SurfaceScale *= 0.95f;
			// Origin at the left middle, so the scale changes in Update stretch the speaker out
			// from its left side.
			m_speaker.Origin = new Vector2(0, m_speaker.SurfaceScale.Y / 2.0f);

			m_characters = SpriteManager.GetSprite("images/menus/warRoom/characters", new Vector2(940.0f, 362.0f), -3.0f);

            newGameConfirmBg = SpriteManager.GetSprite("images/menus/blankbutton",
				new Vector2(870.0f, 250.0f), 0.0f);
            // Doubled to back the four lines of confirmation text drawn in Draw.
            newGameConfirmBg.SurfaceScale *= 2;

			m_bRoundActive = false;

			m_ButtonManager = new ButtonManager();
			// With saved progress, LOAD GAME comes first and NEW GAME asks for confirmation (see
			// StartRound). Only the first button gets an explicit position; the rest are added
			// with a zero vector.
			if (Game1.GetCurrentLevel() > 0)
			{
				m_ButtonManager.AddButton(new BouncyButtonSide(new Vector2(150, SceneRenderer.GetScreenDim().Y - 100.0f),
					SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "LOAD GAME", new BouncyButtonSide.SelectFunc(LoadRound)));
				m_ButtonManager.AddButton(new BouncyButtonSide(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "NEW GAME", new BouncyButtonSide.SelectFunc(StartRound)));
			}
			else
			{
				m_ButtonManager.AddButton(new BouncyButtonSide(new Vector2(150, SceneRenderer.GetScreenDim().Y - 100.0f),
					SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "NEW GAME", new BouncyButtonSide.SelectFunc(StartRound)));
			}

			int lastLost = Game1.GetLevelsWon().Last();
			// Trial builds add a PURCHASE button tinted with the purchase color; Update rebuilds
			// the menu once the trial ends.
			if (Game1.IsTrial())
			{
				RenderSprite spr = SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f);
				spr.Color = Game1.GetPurchaseColor();

				m_ButtonManager.AddButton(
					new BouncyButtonSide(new Vector2(0.0f, 0.0f), spr, "GAME", "PURCHASE",
					new BouncyButtonSide.SelectFunc(Purchase)));
			}

			m_ButtonManager.AddButton(new BouncyButtonSide(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "ROOM", "TROPHY", new BouncyButtonSide.SelectFunc(Trophy)));
			m_ButtonManager.AddButton(new BouncyButtonSide(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "CHALLENGE", new BouncyButtonSide.SelectFunc(Challenge)));
			m_ButtonManager.AddButton(new BouncyButtonSide(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "DANCE", new BouncyButtonSide.SelectFunc(Dance)));
			m_ButtonManager.AddButton(new BouncyButtonSide(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "CREDITS", new BouncyButtonSide.SelectFunc(CreditScreen)));
			m_ButtonManager.AddButton(new BouncyButtonSide(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "CONTROLLER", "CHANGE", new BouncyButtonSide.SelectFunc(Restart)));
			m_ButtonManager.AddButton(new BouncyButtonSide(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "QUIT GAME", new BouncyButtonSide.SelectFunc(ExitGame)));
			m_ButtonManager.Enter();

			m_ButtonManagerControls = new ButtonManager();
			// Each controller choice sets the input type and then calls LoadLevel, so picking one
			// is what finally leaves the menu.
			m_ButtonManagerControls.AddButton(new BouncyButton(SceneRenderer.GetScreenDim() / 2.0f - new Vector2(-250.0f, 80.0f), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "GUITAR", new BouncyButton.SelectFunc(SetGuitar), new Vector2(-1.0f, 0.0f)));
			m_ButtonManagerControls.AddButton(new BouncyButton(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "DRUMS", new BouncyButton.SelectFunc(SetDrums), new Vector2(-1.0f, 0.0f)));
			m_ButtonManagerControls.AddButton(new BouncyButton(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "CONTROLLER", new BouncyButton.SelectFunc(SetController), new Vector2(-1.0f, 0.0f)));
			m_ButtonManagerControls.AddButton(new BouncyButton(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "(LEFTY)", "GUITAR", new BouncyButton.SelectFunc(SetGuitarLeft), new Vector2(-1.0f, 0.0f)));
			m_ButtonManagerControls.AddButton(new BouncyButton(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "KEYBOARD", new BouncyButton.SelectFunc(SetKeyboard), new Vector2(-1.0f, 0.0f)));

			m_ButtonManagerDifficulty = new ButtonManager();
			m_ButtonManagerDifficulty.AddButton(new BouncyButton(SceneRenderer.GetScreenDim() / 2.0f - new Vector2(-250.0f, 80.0f), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "EASY", new BouncyButton.SelectFunc(SetEasy), new Vector2(-1.0f, 0.0f)));
			m_ButtonManagerDifficulty.AddButton(new BouncyButton(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "NORMAL", new BouncyButton.SelectFunc(SetNormal), new Vector2(-1.0f, 0.0f)));
			m_ButtonManagerDifficulty.AddButton(new BouncyButton(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "HARD", new BouncyButton.SelectFunc(SetHard), new Vector2(-1.0f, 0.0f)));
			// Index 1 is NORMAL, the second button added, so it starts selected.
			m_ButtonManagerDifficulty.SelectIndex(1);

            m_ButtonManagerConfirm = new ButtonManager();
            // CONTINUE moves on to difficulty selection; CANCEL only drops the confirmation
            // overlay, back to the main menu.
            m_ButtonManagerConfirm.AddButton(new BouncyButton(SceneRenderer.GetScreenDim() / 2.0f - new Vector2(-250.0f, 0.0f), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "CONTINUE", new BouncyButton.SelectFunc(StartSelecting), new Vector2(-1.0f, 0.0f)));
            m_ButtonManagerConfirm.AddButton(new BouncyButton(new Vector2(0, 0), SpriteManager.GetSprite("images/menus/blankbutton", new Vector2(), 0.5f), "CANCEL", new BouncyButton.SelectFunc(Cancel), new Vector2(-1.0f, 0.0f)));

			m_lLights = new List<Spotlight>();

			// Five lights at sixths of the screen width, truncated to int; on a 1280-wide screen
			// they sit at 213, 426, 640, 853 and 1066.
			m_lLights.Add(new Spotlight((int)SceneRenderer.GetScreenDim().X / 6));
			m_lLights.Add(new Spotlight((int)(2.0f * SceneRenderer.GetScreenDim().X / 6)));
			m_lLights.Add(new Spotlight((int)(3.0f * SceneRenderer.GetScreenDim().X / 6)));
			m_lLights.Add(new Spotlight((int)(4.0f * SceneRenderer.GetScreenDim().X / 6)));
			m_lLights.Add(new Spotlight((int)(5.0f * SceneRenderer.GetScreenDim().X / 6)));

			Mp3MusicPlayer.Initialize("music/incompletech/Vibe Ace", true, false);
		}

		/// <summary>
		/// Marks the menu as leaving and starts the exit of the main and controller buttons; Update
		/// waits only on the main set's movement before switching screens.
		/// </summary>
		public void ButtonsExit()
		{
			m_bRoundActive = true;
			m_ButtonManager.Exit();
			m_ButtonManagerControls.Exit();
		}

		public void Purchase()
		{
			Game1.ShowPurchaseScreen(ControlManager.ActiveMenuIndex);
		}

		public void Restart()
		{
			exitFunc = new SelectFunc(RestartFunc);
			ButtonsExit();
		}

		public void RestartFunc()
		{
			new StartScreen(false);
		}

		public void LoadLevel()
		{
			exitFunc = new SelectFunc(LoadLevelFunc);
			ButtonsExit();
		}

		/// <summary>
		/// Runs after this screen is popped. Level 0 means a new game, so progress is reset and
		/// saved first. A challenge then opens the challenge screen whatever the level, level 0
		/// starts a round at 0, and any other level opens the level selector at that level.
		/// </summary>
		public void LoadLevelFunc()
		{
			if (m_iLevelLoad == 0)
			{
				Game1.ResetProgress();
				Game1.SaveGlobalOptions();
			}
			if( m_bChallenge )
			{
				new ChallengeScreen();
			}
			else if (m_iLevelLoad == 0)
			{
				new RoundManager(m_iLevelLoad, true);
			}
			else
			{
				new LevelSelector(m_iLevelLoad, m_iLevelLoad);
			}
		}

		public void Dance()
		{
			exitFunc = new SelectFunc(DanceFunc);
			ButtonsExit();
		}

		public void DanceFunc()
		{
			new DanceScreen();
		}

		/// <summary>
		/// Like LoadRound, but also marks the run as a challenge, which LoadLevelFunc checks and
		/// which backing out of controller selection clears.
		/// </summary>
		public void Challenge()
		{
			m_bSelectingWeapon = true;
			m_iLevelLoad = Game1.GetCurrentLevel();
			waitTime = 500;
			m_bChallenge = true;
		}

		public void Trophy()
		{
			exitFunc = new SelectFunc(TrophyFunc);
			ButtonsExit();
		}

		public void TrophyFunc()
		{
			new TrophyRoom();
		}

		/// <summary>
		/// Each difficulty choice stores its level (0 easy, 1 normal, 2 hard) and moves from
		/// difficulty selection to controller selection.
		/// </summary>
		public void SetEasy()
		{
			m_bSelectingDifficulty = false;
			m_bSelectingWeapon = true;
			Game1.SetDifficulty( 0 );
		}

		public void SetNormal()
		{
			m_bSelectingDifficulty = false;
			m_bSelectingWeapon = true;
			Game1.SetDifficulty( 1 );
		}

		public void SetHard()
		{
			m_bSelectingDifficulty = false;
			m_bSelectingWeapon = true;
			Game1.SetDifficulty( 2 );
		}

		public void SetKeyboard()
		{
			ControlManager.SetController(ControlManager.CONTROLLER_TYPE.KEYBOARD);
			LoadLevel();
		}

		public void SetGuitar()
		{
			ControlManager.SetController(ControlManager.CONTROLLER_TYPE.DIGITAL_RIGHT);
			LoadLevel();
		}

		public void SetGuitarLeft()
		{
			ControlManager.SetController(ControlManager.CONTROLLER_TYPE.DIGITAL_LEFT);
			LoadLevel();
		}

		public void SetDrums()
		{
			ControlManager.SetController(ControlManager.CONTROLLER_TYPE.DRUMS);
			LoadLevel();
		}

		public void SetController()
		{
			ControlManager.SetController(ControlManager.CONTROLLER_TYPE.GAMEPAD);
			LoadLevel();
		}

		/// <summary>
		/// With saved progress, the confirmation overlay opens first and its CONTINUE leads to
		/// StartSelecting; otherwise difficulty selection opens at once for level 0.
		/// </summary>
		public void StartRound()
		{
			if (Game1.GetCurrentLevel() > 0)
			{
				m_bConfirming = true;
			}
			else
			{
				m_bConfirming = false;
				m_bSelectingDifficulty = true;
				m_iLevelLoad = 0;
				waitTime = 500;
			}
		}

		public void StartSelecting()
		{
			m_bConfirming = false;
			m_bSelectingDifficulty = true;
			m_iLevelLoad = 0;
			waitTime = 500;
		}

		public void Cancel()
		{
			m_bConfirming = false;
		}

		/// <summary>
		/// Skips difficulty and goes straight to controller selection for the saved level.
		/// </summary>
		public void LoadRound()
		{
			m_bSelectingWeapon = true;
			m_iLevelLoad = Game1.GetCurrentLevel();
			waitTime = 500;
		}

		/// <summary>
		/// The main buttons are always drawn, and at most one overlay follows, chosen by the same
		/// flag order as HandleInput.
		/// </summary>
		public override void Draw(TimeTracker gameTime)
		{
			if (m_gamerPic != null)
			{
				m_gamerPic.Draw(gameTime);

				foreach (RenderSprite a in m_welcomeBoxes)
				{
					a.Draw(gameTime);
				}

				SceneRenderer.DrawString(fonts.bouncefont, m_welcomeText, 
					new Vector2(m_gamerPic.Position.X + 40.0f, 90.0f), Color.Black);
			}

			foreach (Spotlight s in m_lLights)
			{
				s.Draw(gameTime);
			}

			m_science.DrawUpdater(gameTime);
			m_leader.DrawUpdater(gameTime);

			m_science.Draw(gameTime);
			m_leader.Draw(gameTime);

			m_ButtonManager.Draw(gameTime);

			if (m_bSelectingDifficulty)
			{
				m_ButtonManagerDifficulty.Draw(gameTime);
			}
			else if (m_bSelectingWeapon)
			{
				m_ButtonManagerControls.Draw(gameTime);
			}
            else if (m_bConfirming)
            {
                newGameConfirmBg.Draw(gameTime);
                SceneRenderer.DrawString(fonts.hudfont, "Are you sure you", new Vector2(700.0f, 170.0f), Color.Black);
                SceneRenderer.DrawString(fonts.hudfont, "want to start a new game?", new Vector2(650.0f, 210.0f), Color.Black);
                SceneRenderer.DrawString(fonts.hudfont, "This will remove all", new Vector2(700.0f, 250.0f), Color.Black);
                SceneRenderer.DrawString(fonts.hudfont, "your progress so far.", new Vector2(700.0f, 290.0f), Color.Black);
                m_ButtonManagerConfirm.Draw(gameTime);
            }

			m_bg.Draw(gameTime);
			m_spotlight[0].Draw(gameTime);
			m_spotlight[1].Draw(gameTime);
			m_spotlight[2].Draw(gameTime);
			m_speaker.Draw(gameTime);
			m_characters.Draw(gameTime);
		}

		public override void HandleInput(TimeTracker gameTime)
		{
			// Input waits until the delay has run out and none of the main, controller or
			// difficulty sets is mid-animation.
			if (waitTime <= 0 && !m_ButtonManager.IsMoving() && !m_ButtonManagerControls.IsMoving() && !m_ButtonManagerDifficulty.IsMoving())
			{
				// m_bRoundActive blocks the main set while it animates out; any set overlay flag
				// routes input to that overlay instead.
				if (!m_bRoundActive && !m_bSelectingWeapon && !m_bSelectingDifficulty && !m_bConfirming)
				{
					m_ButtonManager.HandleInput(gameTime);
				}
				else if (m_bSelectingDifficulty)
				{
					m_ButtonManagerDifficulty.HandleInput(gameTime);

					// Back or B on the difficulty overlay returns to the main menu.
					if (ControlManager.PressedBackButton(ControlManager.ActiveMenuIndex) || 
						ControlManager.PressedButton(ControlManager.ActiveMenuIndex, Buttons.B))
					{
						m_bSelectingDifficulty = false;
					}
				}
				else if (m_bSelectingWeapon)
				{
					m_ButtonManagerControls.HandleInput(gameTime);

					if (ControlManager.PressedBackButton(ControlManager.ActiveMenuIndex) || 
						ControlManager.PressedButton(ControlManager.ActiveMenuIndex, Buttons.B))
					{
						// Backing out of controller selection returns to the main menu, not to
						// difficulty selection, and cancels a pending challenge.
						m_bSelectingWeapon = false;
						m_bChallenge = false;
					}
				}
                else if (m_bConfirming)
				{
                    m_ButtonManagerConfirm.HandleInput(gameTime);

					if (ControlManager.PressedBackButton(ControlManager.ActiveMenuIndex) || 
						ControlManager.PressedButton(ControlManager.ActiveMenuIndex, Buttons.B))
					{
						m_bConfirming = false;
					}
				}
			}
		}

		/// <summary>
		/// Creates the credits screen directly, without ButtonsExit and without popping this one.
		/// </summary>
		public void CreditScreen()
		{
			new CreditScreen();
		}

		public void ExitGame()
		{
			Game1.ExitGame();
		}

		public override void Update(TimeTracker gameTime)
		{
			foreach (RenderSprite s in m_spotlight)
			{
				// Each frame, alpha drops from its 0.5 start by FractionOfSecond and is clamped at
				// zero.
				s.Alpha -= gameTime.FractionOfSecond;

				if (s.Alpha < 0.0f)
				{
					s.Alpha = 0.0f;
				}
			}

			foreach (Spotlight s in m_lLights)
			{
				s.Update(gameTime);
			}

			m_science.Update(gameTime);
			m_leader.Update(gameTime);

			// Phase advances three radians per unit of FractionOfSecond and wraps by 2π.
			warpTimer += gameTime.FractionOfSecond * 3.0f;
			if (warpTimer > Math.PI * 2.0)
			{
				warpTimer -= MathHelper.TwoPi;
			}

			// dist swings between 0 and 1, and scale blends from (0.9, 1.0) at dist 0 to (1.0,
			// 0.9) at dist 1, so width and height trade off. At warpTimer 0, sin is 0, dist is 0.5
			// and scale is (0.95, 0.95).
			float dist = ((float)Math.Sin(warpTimer) + 1.0f) / 2.0f;
			Vector2 scale = (1.0f - dist) * new Vector2(0.9f, 1.0f) + dist * new Vector2(1.0f, 0.9f);

			// The factors multiply the texture size, so SurfaceScale is in pixels; the origin is
			// recomputed because the height changes every frame.
			m_speaker.SurfaceScale = scale * new Vector2(m_speaker.Texture.Width, m_speaker.Texture.Height);

			m_speaker.Origin = new Vector2(0, m_speaker.SurfaceScale.Y / 2.0f);

			// If in a purchase trial that just ended...
			if(isTrial && !Game1.IsTrial())
			{
				// The replacement menu is built without PURCHASE; returning skips the rest of this
				// frame's update on the popped screen.
				Game1.PopScreen("");
				new MenuScreen();
				return;
			}

			if (waitTime > 0)
			{
				// Counts down by elapsed milliseconds and may go below zero, which HandleInput
				// treats as ready.
				waitTime -= gameTime.ElapsedMilli;
			}
			// All four sets update every frame, including the hidden ones.
			m_ButtonManager.Update(gameTime);
			m_ButtonManagerControls.Update(gameTime);
			m_ButtonManagerDifficulty.Update(gameTime);
			m_ButtonManagerConfirm.Update(gameTime);

			// The screen is popped before exitFunc builds the next one.
			if (m_bRoundActive && !m_ButtonManager.IsMoving())
			{
				Game1.PopScreen("");
				exitFunc();
			}
		}
	}
}
