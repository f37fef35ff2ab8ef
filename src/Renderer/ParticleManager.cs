/*
 * Keeps every live particle in one static list. GetParticle makes a blank Particle and adds it,
 * and the caller then sets it up with Initialize. Game1 calls Update and Draw here every frame.
 * Update moves and ages each particle by the frame time, then removes those whose age has reached
 * their life. Draw works out each particle's colour, alpha and width from the fraction of life
 * used, then queues its sprite with SceneRenderer.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Renderer
{
    /// <summary>
    /// Keeps the live particles; Game1 updates and draws them every frame.
    /// </summary>
    public static class ParticleManager
    {
        private static List<Particle> m_lParticles = new List<Particle>();

        public static Particle GetParticle()
        {
            // The particle is listed before Initialize runs, so it must be initialized before the
            // next Update, which uses its sprite.
            Particle particle = new Particle();
            m_lParticles.Add(particle);
            return particle;
        }

        public static void Update(TimeTracker gameTime)
        {
            foreach (Particle p in m_lParticles)
            {
                p.Update(gameTime);
            }
            // Expired particles are removed after the loop, because a List cannot be changed while
            // foreach walks it.
            m_lParticles.RemoveAll(p => p.Expired);
        }

        public static void Draw(TimeTracker gameTime)
        {
            foreach (Particle p in m_lParticles)
            {
                p.Draw(gameTime);
            }
        }
    }

    /// <summary>
    /// An image that flies for its life time, blending from its start colour and width to its
    /// end ones.
    /// </summary>
    public class Particle
    {
        private RenderSprite m_sprite;
        private int m_iLife;
        private int m_iAge;
        private Vector2 m_vVelocity;
        private Vector2 m_vAcceleration;
        private bool m_bFade;
        private Color m_startColor;
        private Color m_endColor;
        private float m_fStartSize;
        private float m_fEndSize;
        private float m_fSpin;

        /// <summary>
        /// Age counts up in milliseconds, so a life of 0 expires on the first Update.
        /// </summary>
        public bool Expired
        {
            get { return m_iAge >= m_iLife; }
        }

        public void Initialize(SpriteImage image, Vector2 position, float depth, int life, Vector2 velocity, bool fade,
            Color startColor, Color endColor, float startSize, float endSize, bool additive, Vector2 acceleration)
        {
            // Uses no starting rotation and no spin.
            Initialize(image, position, depth, life, velocity, fade, startColor, endColor, startSize, endSize, additive, acceleration, 0, 0);
        }

        /// <summary>
        /// Sizes are drawn widths in pixels; fade takes the alpha down to zero over the life time.
        /// </summary>
        public void Initialize(SpriteImage image, Vector2 position, float depth, int life, Vector2 velocity, bool fade,
            Color startColor, Color endColor, float startSize, float endSize, bool additive, Vector2 acceleration, float rotation, float spin)
        {
            m_sprite = new RenderSprite(image, position, depth);
            m_sprite.BlendAdditive = additive;
            m_sprite.Rotation = rotation;
            m_iLife = life;
            m_iAge = 0;
            m_vVelocity = velocity;
            m_vAcceleration = acceleration;
            m_bFade = fade;
            m_startColor = startColor;
            m_endColor = endColor;
            m_fStartSize = startSize;
            m_fEndSize = endSize;
            m_fSpin = spin;
        }

        public void Update(TimeTracker gameTime)
        {
            m_iAge += gameTime.ElapsedMilli;
            // Acceleration, velocity and spin are all per second; velocity changes first, so this
            // frame's move already uses the new velocity.
            m_vVelocity += m_vAcceleration * gameTime.FractionOfSecond;
            m_sprite.Position += m_vVelocity * gameTime.FractionOfSecond;
            m_sprite.Rotation += m_fSpin * gameTime.FractionOfSecond;
        }

        public void Draw(TimeTracker gameTime)
        {
            // The fraction of life used, clamped because the age can pass the life on the last
            // frame; an age of 150 with a life of 600 gives t = 0.25.
            float t = MathHelper.Clamp((float)m_iAge / m_iLife, 0, 1);
            float width = MathHelper.Lerp(m_fStartSize, m_fEndSize, t);
            SpriteImage image = m_sprite.GetSpriteImage();
            // Height follows from the width and the image's aspect ratio, so a 64x32 image drawn
            // 40 wide becomes 40x20.
            m_sprite.SurfaceScale = new Vector2(width, width * image.Height / image.Width);
            m_sprite.Color = Color.Lerp(m_startColor, m_endColor, t);
            m_sprite.Alpha = m_bFade ? 1 - t : 1;
            m_sprite.Draw(gameTime);
        }
    }
}
