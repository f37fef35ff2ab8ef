/*
 * Runs the level selection menu: a set of level buttons split across four columns, a detail panel
 * for the highlighted level, and falling light streaks behind them. The constructor tints each
 * button by the difficulty it was won on and disables buttons past the unlocked count. HandleInput
 * lets only the current column handle input and then moves between columns on its flip events. It
 * also cycles the difficulty and handles going back. GetIndex turns the column and the button
 * within it into a level number, which both Draw and StartRound use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renderer;
using Parser;
using Player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Screens
{
    public class LevelSelector : Screen
    {
        /// <summary>
        /// Highest unlocked level. Buttons above it are greyed out and disabled, and it also sets
        /// how many columns can be reached.
        /// </summary>
        private int m_iLevelNum;
        /// <summary>
        /// One manager per column. Column 0 holds the tutorial and levels 1 to 8, column 1 levels 9
        /// to 17, column 2 levels 18 to 26, and column 3 level 27 alone.
        /// </summary>
        private List<ButtonManager> m_ButtonManager;
        private int m_iColumnIndex;
        private RenderSprite m_bg;
        /// <summary>
        /// Four columns of twenty streak sprites each, moved down in Update.
        /// </summary>
        private List<RenderSprite>[] m_lBlocks;

        private RenderSprite m_backButton;
        private string m_backButtonText;

        private RenderSprite m_DifficultyButton;
        private string m_DifficultyButtonText;

        private List<string> m_levelNames;
        /// <summary>
        /// Last column that navigation can reach, computed as levelNum / 9. With levelNum 10 it is
        /// 1, so columns 0 and 1 are reachable.
        /// </summary>
        private int m_iMaxValidColumns;

        public LevelSelector(int levelNum, int selectedIndex)
            : base(false, false, false)
        {
           // Gamepads show face-button prompts and the keyboard shows key prompts. The keyboard
           // difficulty prompt matches the Enter check in HandleInput.
           if (ControlManager.ControllerType() != (int)controller.KEYBOARD)
           {
               m_backButton = SpriteManager.GetSprite("images/Buttons-Small/small_face_b", new Vector2(1000, 620), 1.0f);
           }
           else
           {
               m_backButton = SpriteManager.GetSprite("images/keyboardButtons/esc", new Vector2(1000, 620), 1.0f);
           }
            m_backButtonText = "Go Back";

            if (ControlManager.ControllerType() != (int)controller.KEYBOARD)
            {
                m_DifficultyButton = SpriteManager.GetSprite("images/Buttons-Small/small_face_X", new Vector2(870, 450), 1.0f);
            }
            else
            {
                m_DifficultyButton = SpriteManager.GetSprite("images/keyboardButtons/enter", new Vector2(870, 450), 1.0f);
            }
            m_DifficultyButtonText = "Change Difficulty";
            
            m_lBlocks = new List<RenderSprite>[4];

            for (int col = 0; col < 4; col++)
            {
                m_lBlocks[col] = new List<RenderSprite>();
                for (int index = 0; index < 20; index++)
                {
                    // Each streak is 10 wide with a random height of 150 to 300 and an x from
                    // GetXParticlePos. Its y runs from -150 to 870 so the first frame already
                    // shows streaks spread over the screen, and its alpha is random between 0.3
                    // and 0.9.
                    m_lBlocks[col].Add(SpriteManager.GetSprite("images/menus/particleblur", SceneRenderer.GetScreenDim() / 2.0f, -9));
                    m_lBlocks[col].Last().SurfaceScale = new Vector2(10, SceneRenderer.GetRand(150.0f, 300.0f));
                    m_lBlocks[col].Last().Position = new Vector2(GetXParticlePos(col), SceneRenderer.GetRand(-150.0f, 870.0f));
                    m_lBlocks[col].Last().Alpha = SceneRenderer.GetRand(0.3f, 0.9f);
                }
            }
            
            m_bg = SpriteManager.GetSprite("images/menus/levelselectbg", SceneRenderer.GetScreenDim() / 2.0f, -10.0f);


            // There are nine buttons per column, so selectedIndex 12 opens column 1 with button 3
            // selected.
            m_iColumnIndex = selectedIndex / 9;

            m_ButtonManager = new List<ButtonManager>();

            m_iMaxValidColumns = levelNum / 9;
            for (int i = 0; i <= 3; i++)
            {
                m_ButtonManager.Add(new ButtonManager());
            }
            RenderSprite texture = SpriteManager.GetSprite("images/menus/blankbutton", Vector2.Zero, 0.5f);
            
               // The tutorial is not disabled here and is tinted by its won value: 0 gives dark
               // goldenrod, 1 grey and 2 gold. Any other value keeps the default color.
               if (PrototypeDefense.Game1.GetLevelsWon()[0] == 0)
               {
                   //won easy
                   texture.Color = new Color(Color.DarkGoldenrod, 1.0f);
               }
               else if (PrototypeDefense.Game1.GetLevelsWon()[0] == 1)
               {
                   //won medium
                   texture.Color = new Color((byte)140, (byte)140, (byte)140, (byte)255);
               }
               else if (PrototypeDefense.Game1.GetLevelsWon()[0] == 2)
               {
                   //won hard
                   texture.Color = new Color(Color.Gold, 1.0f);
               }
            
           
            m_ButtonManager[0].AddButton(new BouncyButton(new Vector2(150, 150), texture, "TUTORIAL", StartRound, new Vector2(1.0f, 0.0f)));

            m_iLevelNum = levelNum;
            // Levels 1 to 27 go to column i / 9. With the tutorial in column 0, each of the first
            // three columns ends up with nine buttons.
            for (int i = 1; i <= 27; i++)
            {
                texture = SpriteManager.GetSprite("images/menus/blankbutton", Vector2.Zero, 0.5f);
                // Locked levels are white at 30% alpha and are disabled below. Unlocked levels use
                // the same won-value tints as the tutorial.
                if (i > m_iLevelNum)
                {
                    texture.Color = Color.White;
                    texture.Alpha = 0.3f;
                }
                else
                {
                    
                    {
                        if (PrototypeDefense.Game1.GetLevelsWon()[i] == 0)
                        {
                            //won easy
                            texture.Color = new Color(Color.DarkGoldenrod, 1.0f);
                        } 
                        else if (PrototypeDefense.Game1.GetLevelsWon()[i] == 1)
                        {
                            //won medium
                            texture.Color = new Color((byte)140, (byte)140, (byte)140, (byte)255);
                        }
                        else if (PrototypeDefense.Game1.GetLevelsWon()[i] == 2)
                        {
                            //won hard
                            texture.Color = new Color(Color.Gold, 1.0f);
                        }
                    
                    }
                }
                // Levels 9, 18 and 27 open columns 1 to 3 and get an explicit position of x = 150
                // + 200 * column, y 150, so level 18 sits at x 550. The other buttons are given
                // (0, 0). Each new column is deselected right after its first button is added.
                if (i % 9 == 0)
                {
                    Button button = new BouncyButton(new Vector2(150 + 200 * (i / 9), 150), texture, "LEVEL " + i, StartRound, new Vector2(1.0f, 0.0f));
                    if (i > m_iLevelNum)
                    {
                        button.Disable();
                    }
                    m_ButtonManager[i / 9].AddButton(button);
                    m_ButtonManager[i / 9].Deselect();
                }
                else
                {
                    Button button = new BouncyButton(new Vector2(0, 0), texture, "LEVEL " + i, StartRound, new Vector2(1.0f, 0.0f));
                    if (i > m_iLevelNum)
                    {
                        button.Disable();
                    }
                    m_ButtonManager[i / 9].AddButton(button);
                }
            }
            // After every column enters, column 0 is deselected, and then only the starting column
            // selects selectedIndex % 9.
            for (int i = 0; i < m_ButtonManager.Count; i++)
            {
                m_ButtonManager[i].Enter();
            }
            m_ButtonManager[0].Deselect();
            m_ButtonManager[selectedIndex / 9].SelectIndex(selectedIndex % 9);

            MusicPlayer.Mp3MusicPlayer.Initialize("music/incompletech/Vibe Ace", true, false);

            // These names are looked up by GetIndex, so entry 0 names the tutorial and entry n
            // names level n.
            m_levelNames = new List<string>();
                m_levelNames.Add("Basic Training");
                m_levelNames.Add("Invasion");
                m_levelNames.Add("Explosion Fellow");
                m_levelNames.Add("This is Bull");
                m_levelNames.Add("Questionably Exploding\nthe Herd for\nthe Insurance");

                m_levelNames.Add("Ignite this Municipality!");
                m_levelNames.Add("Swarms");
                m_levelNames.Add("Shower Time");
                m_levelNames.Add("Back to Business");

                m_levelNames.Add("Under the Radar");
                m_levelNames.Add("A long day");
                m_levelNames.Add("Sneak Attack");
                m_levelNames.Add("Even Footing");

                m_levelNames.Add("Jetpack Backup");
                m_levelNames.Add("Under Pressure");
                m_levelNames.Add("Heavy Hitters");
                m_levelNames.Add("Enemy Technology");

                m_levelNames.Add("Continual Pressure");
                m_levelNames.Add("Alternating Agony");
                m_levelNames.Add("Massive Assault");
                m_levelNames.Add("Asteroids");

                m_levelNames.Add("Laser Danger");
                m_levelNames.Add("Alternating Current");
                m_levelNames.Add("Doug the Digger");
                m_levelNames.Add("Mo Moles Mo Problems");

                m_levelNames.Add("The Issue of Contrast");
                m_levelNames.Add("Dinosaurs!");
                m_levelNames.Add("The trip home");
                m_levelNames.Add("Final");
                m_levelNames.Add("Epilogue");
        }

        public override void Draw(TimeTracker gameTime)
        {
            m_backButton.Draw(gameTime);
            // Each label sits 20 units right of and 15 units above its prompt sprite.
            SceneRenderer.DrawString(fonts.Normal, m_backButtonText, m_backButton.Position + new Vector2(20, -15), Color.White);

            m_DifficultyButton.Draw(gameTime);
            SceneRenderer.DrawString(fonts.Normal, m_DifficultyButtonText, m_DifficultyButton.Position + new Vector2(20, -15), Color.Black);

            for (int i = 0; i < 4; i++)
            {
                foreach (RenderSprite r in m_lBlocks[i])
                {
                    r.Draw(gameTime);
                }
            }
            m_bg.Draw(gameTime);

            for (int i = 0; i < m_ButtonManager.Count; i++)
            {
                m_ButtonManager[i].Draw(gameTime);
            }


            //was this level beaten?
            string passed = "Not yet passed";
            
                // Uses the same won values as the button tints. Any other value keeps "Not yet
                // passed".
                int hardness = PrototypeDefense.Game1.GetLevelsWon()[GetIndex()];
                if (hardness == 0)
                {
                    passed = "Won on Easy";
                }
                else if (hardness == 1)
                {
                    passed = "Won on Normal";
                }
                else if (hardness == 2)
                {
                    passed = "Won on Hard";
                }
            
            // Medium is shown as Normal, and anything other than Medium or Hard is shown as Easy.
            string difficulty = "Easy";
            if (PrototypeDefense.Game1.GetDifficulty() == (int)Difficulty.Medium)
            {
                difficulty = "Normal";
            }
            else if (PrototypeDefense.Game1.GetDifficulty() == (int)Difficulty.Hard)
            {
                difficulty = "Hard";
            }

            Renderer.SceneRenderer.DrawString(fonts.Normal, "Level " + GetIndex() + "\n" + m_levelNames[GetIndex()] + "\n" + passed
                + "\n\nCurrent Set Difficulty:\n" + difficulty, new Vector2(880, 150), Color.Black);
        }


        public override void HandleInput(TimeTracker gameTime)
        {
            // Difficulty steps up by one and wraps to 0 after Hard.
            if ((ControlManager.PressedButton(ControlManager.ActiveMenuIndex, Buttons.X)) ||
                 ControlManager.KeyPressed(Keys.Enter))
            {
                int diffInt = PrototypeDefense.Game1.GetDifficulty();

                diffInt++;
                if (diffInt > (int)Difficulty.Hard)
                {
                    diffInt = 0;
                }

                PrototypeDefense.Game1.SetDifficulty(diffInt);
            }


            // Only the current column receives input, and its flip events then move the selection
            // across columns.
            m_ButtonManager[m_iColumnIndex].HandleInput(gameTime);

            // Up moves to the next column and selects its first button, wrapping from
            // m_iMaxValidColumns back to column 0. Down moves to the previous column and selects
            // its last button, wrapping from 0 to m_iMaxValidColumns. With levelNum 10, flipping
            // up from column 1 lands on column 0.
            if (m_ButtonManager[m_iColumnIndex].JustFlippedUp())
            {
                m_ButtonManager[m_iColumnIndex].Deselect();
                m_iColumnIndex++;
                if (m_iColumnIndex >= m_iMaxValidColumns + 1)
                {
                    m_iColumnIndex = 0;
                }
                    m_ButtonManager[m_iColumnIndex].SelectIndex(0);
            }
            else if (m_ButtonManager[m_iColumnIndex].JustFlippedDown())
            {
                m_ButtonManager[m_iColumnIndex].Deselect();
                m_iColumnIndex--;
                if (m_iColumnIndex < 0)
                {
                    m_iColumnIndex = m_iMaxValidColumns;
                }
                    m_ButtonManager[m_iColumnIndex].SelectIndex(m_ButtonManager[m_iColumnIndex].MaxIndex);

            }

            // Going back pops this screen and creates a MenuScreen, which is not stored.
            if (ControlManager.PressedBackButton(ControlManager.ActiveMenuIndex) ||
                 ControlManager.PressedButton(ControlManager.ActiveMenuIndex, Buttons.B))
            {
                PrototypeDefense.Game1.PopScreen("");
                MenuScreen m = new MenuScreen();
            }
        }

        public override void Update(TimeTracker gameTime)
        {
            for (int i = 0; i < m_ButtonManager.Count; i++)
            {
                m_ButtonManager[i].Update(gameTime);
            }
            for (int col = 0; col < 4; col++)
            {
                for (int index = 0; index < m_lBlocks[col].Count(); index++)
                {
                    RenderSprite render = m_lBlocks[col][index];
                    // Streaks move down by 300 times FractionOfSecond each update. Once below y
                    // 850, each is reset to y -150 with a new height, x and alpha.
                    render.Position = render.Position + new Vector2(0, gameTime.FractionOfSecond * 300);
                    if (m_lBlocks[col][index].Position.Y > 850)
                    {
                        m_lBlocks[col][index].SurfaceScale = new Vector2(10, SceneRenderer.GetRand(150.0f, 300.0f));
                        m_lBlocks[col][index].Position = new Vector2(GetXParticlePos(col), -150.0f);
                        m_lBlocks[col][index].Alpha = SceneRenderer.GetRand(0.3f, 0.9f);
                    }
                }
            }
        }

        /// <summary>
        /// Column 1 with button 3 selected gives 1 * 9 + 3 = 12, which is level 12. Column 0 with
        /// button 0 gives 0, the tutorial.
        /// </summary>
        public int GetIndex()
        {
            return m_iColumnIndex * 9 + (m_ButtonManager[m_iColumnIndex].SelectedIndex);
        }

        public float GetXParticlePos(int col)
        {
            // The base is 75 + 200 * col plus up to 50, with another 100 added about half the
            // time. Column 1 therefore lands at 275 to 325 or at 375 to 425.
            float pos = 75 + 200 * col + SceneRenderer.GetRand(0.0f, 50);
            if (SceneRenderer.GetRand(0.0f, 1.0f) > 0.5f)
            {
                pos += 100;
            }
            return pos;
        }

        public void StartRound()
        {
            // GetIndex reads only this object's fields, so calling it after the pop still returns
            // the highlighted level.
            PrototypeDefense.Game1.PopScreen("");
            int index = GetIndex();
            // The second argument is true only when the chosen level is the highest unlocked one.
            // The RoundManager is not stored, so whatever it does comes from its constructor.
            RoundManager m = new RoundManager(index, index == m_iLevelNum);
        }
    }
}
