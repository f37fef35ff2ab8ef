using System.Collections.Generic;
using System.Linq;
using Renderer;

namespace Rates
{
    /// <summary>
    /// The beats of a round on a running clock, spaced by a RatePattern's delays; the first comes
    /// after TransitionTime. A beat stays the coming one until its forgiveness window is over.
    /// </summary>
    public class RateManager
    {
        private const int BEATS_AHEAD = 10;

        private RatePattern m_pattern;
        private List<int> m_lBeats = new List<int>();

        public RateManager(List<int> delays, int transitionTime, int forgivenessTime)
        {
            m_pattern = new RatePattern(delays);
            TransitionTime = transitionTime;
            ForgivenessTime = forgivenessTime;
            m_lBeats.Add(transitionTime);
            while (m_lBeats.Count < BEATS_AHEAD)
            {
                m_lBeats.Add(m_lBeats.Last() + m_pattern.GetNext());
            }
        }

        public int TransitionTime { get; private set; }

        /// <summary>
        /// Milliseconds before or after a beat in which a hit counts.
        /// </summary>
        public int ForgivenessTime { get; private set; }

        public int CurTimer { get; private set; }

        /// <summary>
        /// The time of the i-th coming beat, -1 when none is known.
        /// </summary>
        public int TransitionToIndex(int i)
        {
            return i < m_lBeats.Count ? m_lBeats[i] : -1;
        }

        /// <summary>
        /// Milliseconds from the coming beat to the clock, negative before it.
        /// </summary>
        public int OffsetFromBeat()
        {
            return CurTimer - m_lBeats[0];
        }

        /// <summary>
        /// Moves the clock on; true when the coming beat's window went by.
        /// </summary>
        public bool Update(TimeTracker gameTime)
        {
            CurTimer += gameTime.ElapsedMilli;
            bool bPassed = false;
            while (m_lBeats[0] + ForgivenessTime < CurTimer)
            {
                m_lBeats.RemoveAt(0);
                m_lBeats.Add(m_lBeats.Last() + m_pattern.GetNext());
                bPassed = true;
            }
            return bPassed;
        }
    }
}
