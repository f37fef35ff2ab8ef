/*
 * Streams one MP3 at a time. Initialize opens the file with NLayer and creates a
 * DynamicSoundEffectInstance, queues two buffers and starts playback; after that, the instance's
 * BufferNeeded event calls SubmitBuffer whenever it needs more. SubmitBuffer decodes float samples
 * into a shared array, converts them to 16-bit little-endian PCM in a second shared array and
 * submits that, rewinding to the start when looping. Stop disposes both objects and forgets the
 * path, so the next Initialize always starts fresh.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using NLayer;

namespace MusicPlayer
{
    /// <summary>
    /// Plays one MP3 file under Content at a time, decoded by NLayer into a
    /// DynamicSoundEffectInstance.
    /// </summary>
    public static class Mp3MusicPlayer
    {
        private static MpegFile m_file;
        private static DynamicSoundEffectInstance m_instance;
        private static string m_path;
        private static bool m_bLoop;
        /// <summary>
        /// Decoded samples and their 16-bit form at two bytes per sample; both arrays are reused
        /// for every buffer.
        /// </summary>
        private static float[] m_samples = new float[8192];
        private static byte[] m_buffer = new byte[8192 * 2];

        /// <summary>
        /// Starts the music at path; the music already playing goes on unless restart is set.
        /// </summary>
        public static void Initialize(string path, bool loop, bool restart)
        {
            // The same path without restart keeps the current playback going, including its
            // position.
            if (path == m_path && !restart)
            {
                return;
            }
            Stop();
            m_path = path;
            m_bLoop = loop;
            m_file = new MpegFile(System.IO.Path.Combine(AppContext.BaseDirectory, "Content", path + ".mp3"));
            m_instance = new DynamicSoundEffectInstance(m_file.SampleRate, m_file.Channels == 1 ? AudioChannels.Mono : AudioChannels.Stereo);
            m_instance.BufferNeeded += SubmitBuffer;
            // Two buffers go in before Play, so one is still queued when the first finishes and
            // BufferNeeded asks for more.
            SubmitBuffer(m_instance, EventArgs.Empty);
            SubmitBuffer(m_instance, EventArgs.Empty);
            m_instance.Play();
        }

        public static void Stop()
        {
            if (m_instance != null)
            {
                m_instance.BufferNeeded -= SubmitBuffer;
                m_instance.Dispose();
                m_file.Dispose();
                m_instance = null;
            }
            m_path = null;
        }

        private static void SubmitBuffer(object sender, EventArgs e)
        {
            int read = m_file.ReadSamples(m_samples, 0, m_samples.Length);
            // At the end of the file with looping on, rewinds and reads again; without looping,
            // nothing is submitted and the music runs out.
            if (read == 0 && m_bLoop)
            {
                m_file.Time = TimeSpan.Zero;
                read = m_file.ReadSamples(m_samples, 0, m_samples.Length);
            }
            for (int i = 0; i < read; i++)
            {
                // Clamps the sample to [-1, 1] and scales it to a short, so 0.5 becomes 16383; the
                // value is stored low byte first.
                short sample = (short)(MathHelper.Clamp(m_samples[i], -1, 1) * short.MaxValue);
                m_buffer[2 * i] = (byte)sample;
                m_buffer[2 * i + 1] = (byte)(sample >> 8);
            }
            if (read > 0)
            {
                m_instance.SubmitBuffer(m_buffer, 0, read * 2);
            }
        }
    }
}
