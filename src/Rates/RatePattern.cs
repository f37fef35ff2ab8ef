/*
 * Hands out delay values from a list in a repeating cycle and lets callers peek at upcoming
 * entries without moving forward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathTools;

namespace Rates
{
    class RatePattern
    {
        private List<int> m_lDelayTimes;
        private int m_iIndex;

        public RatePattern(List<int> delayValues)
        {
            m_lDelayTimes = delayValues;
            m_iIndex = 0;
        }
        public void Reset()
        {
            m_iIndex = 0;
        }

        public int GetNext()
        {
            int val = m_lDelayTimes[m_iIndex];
            m_iIndex++;
            if(m_iIndex >= m_lDelayTimes.Count)
            {
                m_iIndex = 0;
            }
            return val;
        }

        public int GetTransitionAhead(int i)
        {
            // Offset 1 reads the value the next GetNext returns. There is no wrap: with three
            // entries and index 2, i=2 returns -1.
            if ((m_iIndex + i - 1 >= 0) && (m_iIndex + i - 1 < m_lDelayTimes.Count))
                return m_lDelayTimes[m_iIndex + i - 1];
            return -1;
        }

    }
}
