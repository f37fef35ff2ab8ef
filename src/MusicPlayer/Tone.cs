using Microsoft.Xna.Framework.Audio;
using Renderer;

namespace MusicPlayer
{
    /// <summary>
    /// One note of a tune: a sound at its volume and pitch.
    /// </summary>
    public class Tone
    {
        private SoundEffect m_sound;
        private float m_fVolume;
        private float m_fPitch;

        public Tone(SoundEffect sound, float volume, float pitch)
        {
            m_sound = sound;
            m_fVolume = volume;
            m_fPitch = pitch;
        }

        public void Play()
        {
            SoundManager.AddSoundToPlay(m_sound, m_fVolume, m_fPitch, 0);
        }
    }
}
