using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Parser;
using Renderer;

namespace Enemies
{
    /// <summary>
    /// The enemies of a round: spawns them when the level's data says, runs their AI and removes
    /// the dead.
    /// </summary>
    public class EnemyManager
    {
        private List<EnemyUnit> m_lEnemies = new List<EnemyUnit>();
        private List<LevelData.Spawn> m_lSpawns;
        private int m_iTime;

        public EnemyManager(List<LevelData.Spawn> spawns)
        {
            m_lSpawns = spawns.OrderBy(s => s.Time).ToList();
        }

        /// <summary>
        /// Every spawn has come and is gone.
        /// </summary>
        public bool AllDead()
        {
            return m_lSpawns.Count == 0 && m_lEnemies.Count == 0;
        }

        public bool ReachedLeftEdge()
        {
            return m_lEnemies.Any(e => e.IsAlive && e.Position.X < 0);
        }

        public void Update(TimeTracker gameTime, Player.AllyManager allies)
        {
            m_iTime += gameTime.ElapsedMilli;
            while (m_lSpawns.Count > 0 && m_lSpawns[0].Time <= m_iTime)
            {
                EnemyUnit enemy = Create(m_lSpawns[0].Type, m_lSpawns[0].Lane);
                enemy.Initialize();
                m_lEnemies.Add(enemy);
                m_lSpawns.RemoveAt(0);
            }
            foreach (EnemyUnit e in m_lEnemies)
            {
                e.Update(gameTime, allies);
            }
            m_lEnemies.RemoveAll(e => e.IsGone);
        }

        private EnemyUnit Create(int type, int lane)
        {
            switch (type)
            {
                case (int)donut.CARDBOARD_CUTOUT: return new CardboardCutout(lane, this);
                case (int)EnemyType.BigAlien: return new BigAlien(lane, this);
                case (int)EnemyType.Brahmin: return new Bull(lane, this);
                case 5: return new Slime(lane, this);
                default: return new SimpleAlien(lane, this);
            }
        }

        public void Draw(TimeTracker gameTime)
        {
            foreach (EnemyUnit e in m_lEnemies)
            {
                e.Draw(gameTime);
            }
        }

        /// <summary>
        /// The nearest live enemy of the lane at or right of x; a high attack passes over those
        /// that dodge high.
        /// </summary>
        public EnemyUnit GetFrontEnemy(int lane, float x, bool high)
        {
            return m_lEnemies.Where(e => e.IsAlive && e.Row == lane && e.Position.X >= x && !(high && e.DodgesHigh()))
                .OrderBy(e => e.Position.X).FirstOrDefault();
        }

        public List<EnemyUnit> EnemiesInRange(Vector2 position, float range)
        {
            return m_lEnemies.Where(e => e.IsAlive && (e.Position - position).Length() <= range).ToList();
        }

        /// <summary>
        /// Sparks fly from the beam of the lane, every 60 pixels between the two points.
        /// </summary>
        public void ActivateShards(int lane, float fromX, float toX)
        {
            SpriteImage image = SpriteManager.GetImage("images/controls/weaponCharge");
            for (float x = fromX; x < toX; x += 60)
            {
                ParticleManager.GetParticle().Initialize(image, new Vector2(x, 250 + 60 * lane - 60), 0.9f, 300,
                    new Vector2(SceneRenderer.GetRand(-40, 40), SceneRenderer.GetRand(-120, -40)), true, Color.Cyan, Color.White, 12, 4, true, Vector2.Zero);
            }
        }
    }
}
