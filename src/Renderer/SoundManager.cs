/*
 * Caches each WAV file by its path on first use and holds the sounds still waiting to play.
 * AddSoundToPlay queues a sound with a delay in milliseconds. Each Update takes the frame's
 * milliseconds off every delay, plays the sounds whose delay has reached zero or below, then
 * removes them from the list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace Renderer
{
    /// <summary>
    /// Loads the WAV files under Content once each and plays sounds after their delay.
    /// </summary>
    public static class SoundManager
    {
        private class DelayedSound
        {
            public SoundEffect Effect;
            public float Volume;
            public float Pitch;
            public int Delay;
        }

        private static Dictionary<string, SoundEffect> m_sounds = new Dictionary<string, SoundEffect>();
        private static List<DelayedSound> m_lToPlay = new List<DelayedSound>();

        public static SoundEffect GetSoundEffect(string path)
        {
            SoundEffect effect;
            if (!m_sounds.TryGetValue(path, out effect))
            {
                // Loaded once per path and kept for the life of the program; the path is given
                // without its extension.
                effect = SoundEffect.FromFile(System.IO.Path.Combine(AppContext.BaseDirectory, "Content", path + ".wav"));
                m_sounds[path] = effect;
            }
            return effect;
        }

        public static void AddSoundToPlay(SoundEffect effect, float volume, float pitch, int delayMilli)
        {
            m_lToPlay.Add(new DelayedSound { Effect = effect, Volume = volume, Pitch = pitch, Delay = delayMilli });
        }

        public static void Update(TimeTracker gameTime)
        {
            foreach (DelayedSound s in m_lToPlay)
            {
                s.Delay -= gameTime.ElapsedMilli;
                // A delay of 0 plays on the next Update; 100 ms with 16 ms frames plays on the
                // seventh frame, since 100 − 7 × 16 = −12.
                if (s.Delay <= 0)
                {
                    s.Effect.Play(s.Volume, s.Pitch, 0);
                }
            }
            m_lToPlay.RemoveAll(s => s.Delay <= 0);
        }
    }
}
