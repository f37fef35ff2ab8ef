/*
 * Plays tunes along one millisecond timeline, kept as three lists of tune, start time and duration
 * that are paired by index. Play seeks to a point by finding the tune in effect there and then
 * calling Update. Update advances the clock and feeds time to the current tune only while the
 * clock is inside that tune's span. It also starts the tune mid-way if the seek landed inside it,
 * and starts each later tune whose start has passed. Update indexes the lists directly, so it
 * needs at least one tune.
 */
using System.Collections.Generic;
using Parser;

namespace MusicPlayer
{
    class Path
    {
        /// <summary>
        /// Current position on the path's timeline, in milliseconds.
        /// </summary>
        private int m_iTime;
        private List<Tune> m_tunes;
        private List<int> m_tuneStartTime;
        private List<int> m_tuneDuration;
        private int m_iIndex;
        /// <summary>
        /// Set once the tune reached by a seek has been started, so Update starts it only once.
        /// </summary>
        private bool m_bPlayedFirst;

        public Path()
        {
            m_bPlayedFirst = false;
            m_tunes = new List<Tune>();
            m_tuneStartTime = new List<int>();
            m_tuneDuration = new List<int>();
            m_iIndex = 0;
        }

        /// <summary>
        /// The three import lists are copied in order and paired by index, so their lengths and
        /// order must match.
        /// </summary>
        public Path(ImportData.MusicPathImportData data)
        {
            m_bPlayedFirst = false;
            m_tunes = new List<Tune>();
            m_tuneStartTime = new List<int>();
            m_tuneDuration = new List<int>();
            m_iIndex = 0;
            foreach(int i in data.Durations)
            {
                m_tuneDuration.Add(i);
            }
            foreach (int i in data.StartTimes)
            {
                m_tuneStartTime.Add(i);
            }
            foreach (ImportData.MusicTuneImportData t in data.Tunes)
            {
                m_tunes.Add(new Tune(t));
            }
        }

        //set offset to startPoint to start at beginning
        public void Play(int startPoint, int offset)
        {
            //set explicit variables to starting position
            m_bPlayedFirst = false;
            m_iTime = startPoint;
            m_iIndex = 0;
            // This leaves the index at the last tune whose start time is at or before startPoint,
            // or at 0 if none has started yet.
            while(m_iIndex + 1 < m_tuneStartTime.Count && m_iTime >= m_tuneStartTime[m_iIndex + 1])
            {
                m_iIndex++;
            }

            //set potentially mid-tune, so just update from start to offset
            Update(offset - startPoint);
        }
        public void AddTune(Tune t, int startTime, int duration)
        {
            m_tunes.Add(t);
            m_tuneStartTime.Add(startTime);
            m_tuneDuration.Add(duration);
        }
        public void Update(int elapsedMilli)
        {
            m_iTime += elapsedMilli;


            //update the currently running one
            int test = m_iTime - (m_tuneStartTime[m_iIndex] + m_tuneDuration[m_iIndex]);
            if (m_iTime >= m_tuneStartTime[m_iIndex] && test < 0)
            {
                m_tunes[m_iIndex].Update(elapsedMilli);
            }
            else if (test >= 0 && test - elapsedMilli < 0)
            {
                m_tunes[m_iIndex].Update(elapsedMilli - test);
            }

            //if we weren't supposed to play the first one (offset mid-tune), play it mid-tune now
            if (!m_bPlayedFirst && m_iIndex < m_tuneStartTime.Count && m_iTime >= m_tuneStartTime[m_iIndex])
            {
                m_tunes[m_iIndex].Play(m_iTime - m_tuneStartTime[m_iIndex]);
                m_bPlayedFirst = true;
            }

            // Each tune whose start time has passed is started, offset by how far the clock
            // already is past its start, even when several are crossed in one update.
            while (m_iIndex + 1 < m_tuneStartTime.Count && m_iTime >= m_tuneStartTime[m_iIndex + 1])
            {
                m_iIndex++;

                m_tunes[m_iIndex].Play(m_iTime - m_tuneStartTime[m_iIndex]);
            }


        }
    }
}
