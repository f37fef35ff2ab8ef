using Microsoft.Xna.Framework;
using Renderer;

namespace Player
{
    /// <summary>
    /// A shell that flies under gravity and expires when it comes down to the ground of its lane.
    /// </summary>
    public class Projectile
    {
        private RenderSprite m_sprite;
        private float m_fGroundHeight;
        private float m_fGravity;
        private Vector2 m_vVelocity;
        private float m_fSpin;

        /// <summary>
        /// Gravity is in pixels per second squared, spin in degrees per second.
        /// </summary>
        public Projectile(RenderSprite sprite, Vector2 start, float groundHeight, int gravity, Vector2 velocity, int spin, float scoreMod, int lane)
        {
            m_sprite = sprite;
            m_sprite.Position = start;
            m_fGroundHeight = groundHeight;
            m_fGravity = gravity;
            m_vVelocity = velocity;
            m_fSpin = MathHelper.ToRadians(spin);
            ScoreMod = scoreMod;
        }

        public Vector2 Position
        {
            get { return m_sprite.Position; }
        }

        public bool Expired { get; private set; }

        public float ScoreMod { get; private set; }

        public void Update(TimeTracker gameTime)
        {
            m_vVelocity.Y += m_fGravity * gameTime.FractionOfSecond;
            m_sprite.Position += m_vVelocity * gameTime.FractionOfSecond;
            m_sprite.Rotation += m_fSpin * gameTime.FractionOfSecond;
            if (m_vVelocity.Y > 0 && m_sprite.Position.Y >= m_fGroundHeight)
            {
                m_sprite.Position = new Vector2(m_sprite.Position.X, m_fGroundHeight);
                Expired = true;
            }
        }

        public void Draw(TimeTracker gameTime)
        {
            m_sprite.Draw(gameTime);
        }
    }
}
