/*
 * Plays a sequence of tones at set millisecond times and loops it. Tones and their times are held
 * in two parallel lists that share the index m_iIndex. Play rewinds and starts playback, and
 * Update moves the clock on each frame. Iterate fires every tone whose time has passed, then wraps
 * to the start once the end time is passed.
 */
using Microsoft.Xna.Framework.Audio;
using System;
using System.Collections.Generic;
using System.Linq;
using MathTools;
using ImportData;
using Renderer;

namespace MusicPlayer
{
    class Tune
    {
        private int m_iLoopPoint;
        private int m_iEndTime;

        private List<Tone> m_tones;
        /// <summary>
        /// Play times in ms, parallel to m_tones. They must be in ascending order, because Iterate
        /// stops at the first time not yet reached.
        /// </summary>
        private List<int> m_PlayPoint;

        private int m_iCurTime;
        private bool m_bPlay;

        private int m_iIndex;

        public Tune(int endTime)
        {
            m_bPlay = false;
            m_iCurTime = 0;
            m_iLoopPoint = 0;

            EndTime = endTime;

            m_tones = new List<Tone>();
            m_PlayPoint = new List<int>();

            m_iIndex = 0;
        }
        public Tune(MusicTuneImportData data)
        {
            m_bPlay = false;
            m_iCurTime = 0;
            m_iLoopPoint = data.LoopPoint;

            EndTime = data.EndTime;

            m_tones = new List<Tone>();
            m_PlayPoint = new List<int>();

            m_iIndex = 0;

            foreach(int i in data.PlayPoints)
            {
                m_PlayPoint.Add(i);   
            }

            foreach(MusicToneImportData toneData in data.Tones)
            {
                // The sound number is shifted by one, so a Sound of 0 loads tone1. Iterate reads
                // m_tones by play-point index, so Tones needs at least as many entries as
                // PlayPoints.
                SoundEffect soundEffect = SoundManager.GetSoundEffect("sounds/musicTones/tone" + (toneData.Sound + 1));
                m_tones.Add(new Tone(soundEffect, toneData.Volume, toneData.Pitch));
            }
        }

        public void Play(int preOffsetTime)
        {
            m_iCurTime = 0;
            m_iIndex = 0;
            m_bPlay = true;

            // preOffsetTime starts the clock partway in, and every tone timed before it plays at
            // once.
            Iterate(preOffsetTime);
        }

        public void Update(int elpasedMilli)
        {
            if(m_bPlay)
                Iterate(elpasedMilli);
        }

        public void Iterate(int elpasedMilli)
        {
            m_iCurTime += elpasedMilli;

            //play all that you can
            while(m_iIndex < m_PlayPoint.Count() && m_PlayPoint[m_iIndex] < m_iCurTime)
            {
                m_tones[m_iIndex].Play();
                m_iIndex++;
            }

            //over
            if(m_iCurTime > m_iEndTime)
            {
                // Carries the overshoot into the next pass. With end 1000, time 950 and 100 ms
                // elapsed, the clock restarts at 50, and tones before 50 fire again in the same
                // call.
                int leftover = m_iCurTime - m_iEndTime;
                m_iCurTime = 0;
                m_iIndex = 0;
                Iterate(leftover);
            }
        }

        public int EndTime 
        {
            get { return m_iEndTime; }
            set { m_iEndTime = value; }
        }

        public int LoopPoint
        {
            get { return m_iLoopPoint; }
            set { m_iLoopPoint = value; }
        }

        public void AddTone(Tone t, int time)
        {
            m_tones.Add(t);
            m_PlayPoint.Add(time);
        }

    }
}
