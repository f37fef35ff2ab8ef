using System;
using System.Linq;
using Enemies;
using Microsoft.Xna.Framework;
using MusicPlayer;
using Parser;
using Player;
using PrototypeDefense;
using Rates;
using Renderer;
using Weapons;

namespace Screens
{
    /// <summary>
    /// One level: allies hold the five lanes with the weapons of the level's data, its enemies come
    /// from the right, and a lane's fret hit on the beat fires that lane's ally. The round is won
    /// when every spawn is dead and lost when an enemy reaches the left edge or no ally lives.
    /// </summary>
    public class RoundManager : Screen
    {
        private const int LAST_LEVEL = 27;
        private const int END_TIME = 2000;
        /// <summary>
        /// The level whose win on hard gives each of trophies 0 to 12.
        /// </summary>
        private static readonly int[] m_trophyLevels = { 0, 1, 2, 6, 3, 12, 9, 10, 11, 16, 21, 23, 26 };

        private int m_iLevel;
        private bool m_bUnlocks;
        private RenderSprite m_bg;
        private EnemyManager m_enemyManager;
        private AllyManager m_allyManager;
        private Weapon[] m_weapons;
        private RateManager m_rateManager;
        private RateVisualizer m_visualizer;
        private MusicPlayer.Path m_music;
        private bool m_bOver;
        private bool m_bWon;
        private int m_iEndTimer;

        /// <summary>
        /// isHighestUnlocked lets a win unlock the next level.
        /// </summary>
        public RoundManager(int level, bool isHighestUnlocked)
            : base(false, false, false)
        {
            m_iLevel = level;
            m_bUnlocks = isHighestUnlocked;
            Game1.RoundScore = 0;
            LevelData data = LevelData.Load(level);
            if (data.Minigame != null)
            {
                new MinigamePlaceholder(data.Minigame + "\n\nPress Start to continue");
                return;
            }

            m_bg = SpriteManager.GetSprite("images/backdrops/bg", SceneRenderer.GetScreenDim() / 2.0f, -10.0f);
            m_enemyManager = new EnemyManager(data.Spawns);
            Weapon laser = new LaserWeapon(m_enemyManager, (int)WeaponTypes.WEAP_LASER);
            Weapon mortar = new MortarWeapon(m_enemyManager, (int)WeaponTypes.WEAP_MORTAR);
            m_weapons = new Weapon[] { laser, mortar };
            m_allyManager = new AllyManager(data.Weapons.Select(w => w == (int)WeaponTypes.WEAP_MORTAR ? mortar : laser).ToArray());
            m_rateManager = new RateManager(data.Beats, 2400, 200 - 50 * Game1.GetDifficulty());
            m_visualizer = new RateVisualizer(600, m_rateManager);

            Mp3MusicPlayer.Stop();
            m_music = new MusicPlayer.Path(data.Music);
            m_music.Play(0, 0);
        }

        public override void HandleInput(TimeTracker gameTime)
        {
            int lane = ControlManager.GetControlKeyIndex(ControlManager.ActiveMenuIndex);
            if (m_bOver || lane < 0)
            {
                return;
            }
            // A hit inside the window scores double on the beat, falling to single at its edge.
            int offset = Math.Abs(m_rateManager.OffsetFromBeat());
            if (offset <= m_rateManager.ForgivenessTime && !m_visualizer.IsMarked())
            {
                m_visualizer.Mark();
                m_allyManager.Fire(lane, 2.0f - (float)offset / m_rateManager.ForgivenessTime);
            }
            else
            {
                m_visualizer.MarkFail();
            }
        }

        public override void Update(TimeTracker gameTime)
        {
            if (m_bOver)
            {
                m_visualizer.EscapeUpdate(gameTime);
                m_iEndTimer += gameTime.ElapsedMilli;
                if (m_iEndTimer >= END_TIME)
                {
                    ReturnToSelector();
                }
                return;
            }

            if (m_rateManager.Update(gameTime))
            {
                m_visualizer.Unmark();
            }
            m_visualizer.Update(gameTime);
            m_music.Update(gameTime.ElapsedMilli);
            m_allyManager.Update(gameTime);
            m_enemyManager.Update(gameTime, m_allyManager);
            foreach (Weapon w in m_weapons)
            {
                w.UpdateWeapon(gameTime);
            }

            if (m_enemyManager.AllDead())
            {
                End(true);
            }
            else if (m_enemyManager.ReachedLeftEdge() || m_allyManager.AllDead())
            {
                End(false);
            }
        }

        public override void Draw(TimeTracker gameTime)
        {
            m_bg.Draw(gameTime);
            m_allyManager.Draw(gameTime);
            m_enemyManager.Draw(gameTime);
            foreach (Weapon w in m_weapons)
            {
                w.WeaponDraw(gameTime);
            }
            m_visualizer.Draw(gameTime);
            SceneRenderer.DrawString(fonts.hudfont, "Level " + m_iLevel + "    Score " + (int)Game1.RoundScore, new Vector2(80, 40), Color.White);
            if (m_bOver)
            {
                string result = m_bWon ? "VICTORY" : "DEFEAT";
                SceneRenderer.DrawString(fonts.gamefont, result, new Vector2(640 - SceneRenderer.GetStringWidth(fonts.gamefont, result) / 2, 120), Color.White);
            }
        }

        /// <summary>
        /// A minigame is won when its screen is left with "WonRoundContinue".
        /// </summary>
        public override void OnRegainFocus(string applicatorInfo)
        {
            if (applicatorInfo == "WonRoundContinue")
            {
                m_bWon = true;
                RecordWin();
                ReturnToSelector();
            }
        }

        private void End(bool won)
        {
            m_bOver = true;
            m_bWon = won;
            if (won)
            {
                RecordWin();
            }
        }

        /// <summary>
        /// Records the level as won at the difficulty, unlocks the next one when allowed, awards
        /// the trophies whose hints the wins meet, and saves.
        /// </summary>
        private void RecordWin()
        {
            int[] won = Game1.GetLevelsWon();
            bool[] trophies = Game1.GetTrophies();
            won[m_iLevel] = Math.Max(won[m_iLevel], Game1.GetDifficulty());
            if (m_bUnlocks)
            {
                Game1.SetCurrentLevel(Math.Max(Game1.GetCurrentLevel(), Math.Min(m_iLevel + 1, LAST_LEVEL)));
            }

            for (int i = 0; i < m_trophyLevels.Length; i++)
            {
                trophies[i] |= won[m_trophyLevels[i]] == (int)Difficulty.Hard;
            }
            trophies[13] |= won[13] >= 0;
            trophies[14] |= won[20] >= 0;
            trophies[15] |= won[LAST_LEVEL] >= 0;
            trophies[16] |= m_allyManager != null && m_iLevel >= 8 && Game1.GetDifficulty() >= (int)Difficulty.Medium && !m_allyManager.Hurt();
            // Every weapon that has a class was carried in some won level.
            trophies[17] |= Enumerable.Range(0, won.Length).Where(i => won[i] >= 0).SelectMany(i => LevelData.Load(i).Weapons).Distinct().Count() == 2;
            trophies[18] |= trophies.Take(18).All(t => t) && won.All(w => w == (int)Difficulty.Hard);
            Game1.SaveGlobalOptions();
        }

        private void ReturnToSelector()
        {
            Game1.PopScreen("");
            new LevelSelector(Game1.GetCurrentLevel(), m_bWon ? Math.Min(m_iLevel + 1, Game1.GetCurrentLevel()) : m_iLevel);
        }
    }
}
