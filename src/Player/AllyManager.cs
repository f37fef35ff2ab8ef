using System.Linq;
using Renderer;
using Weapons;

namespace Player
{
    /// <summary>
    /// The allies of a round, one in each lane.
    /// </summary>
    public class AllyManager
    {
        private AllyUnit[] m_allies;

        public AllyManager(Weapon[] laneWeapons)
        {
            m_allies = new AllyUnit[laneWeapons.Length];
            for (int lane = 0; lane < laneWeapons.Length; lane++)
            {
                m_allies[lane] = new AllyUnit(lane, laneWeapons[lane]);
            }
        }

        /// <summary>
        /// The live ally of the lane, which an enemy at x attacks; null when it is dead.
        /// </summary>
        public AllyUnit GetFrontUnit(int column, float x)
        {
            return m_allies[column].IsAlive ? m_allies[column] : null;
        }

        public void Fire(int lane, float scoreMod)
        {
            if (m_allies[lane].IsAlive)
            {
                m_allies[lane].Fire(scoreMod);
            }
        }

        public bool AllDead()
        {
            return m_allies.All(a => !a.IsAlive);
        }

        /// <summary>
        /// Some ally has taken damage this round.
        /// </summary>
        public bool Hurt()
        {
            return m_allies.Any(a => a.Hurt);
        }

        public void Update(TimeTracker gameTime)
        {
            foreach (AllyUnit a in m_allies.Where(a => a.IsAlive))
            {
                a.Update(gameTime);
            }
        }

        public void Draw(TimeTracker gameTime)
        {
            foreach (AllyUnit a in m_allies.Where(a => a.IsAlive))
            {
                a.Draw(gameTime);
            }
        }
    }
}
