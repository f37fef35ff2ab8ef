/*
 * Sways a spotlight sprite back and forth on a sine wave while fading it in up to half opacity.
 * Initialize picks a random period, starting phase, swing angle and depth. Update advances a
 * millisecond timer and recomputes the rotation from it every frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Renderer;

namespace Screens
{
    class Spotlight
    {
        RenderSprite m_spotlight;
        int m_iTimer;
        int m_iTurnTime;
        float m_fMaxAngle;

        public Spotlight(int xPos)
        {
            Initialize(xPos);
        }

        public void Initialize(int xPos)
        {
            m_iTurnTime = (int)SceneRenderer.GetRand(6000, 20000);
            m_iTimer = (int)SceneRenderer.GetRand(0, m_iTurnTime);
            m_fMaxAngle = SceneRenderer.GetRand(0.2617994f, 0.5235988f);

            m_spotlight = SpriteManager.GetSprite("images/other/spotlight", new Vector2(xPos, -200), SceneRenderer.GetRand(1000f, 1005f));
            m_spotlight.Origin = new Vector2(0, -m_spotlight.SurfaceScale.Y / 2);
            m_spotlight.Alpha = 0f;
        }

        public void Draw(TimeTracker gameTime)
        {
            m_spotlight.Draw(gameTime);
        }

        public void Update(TimeTracker gameTime)
        {
            m_spotlight.Alpha += gameTime.FractionOfSecond;
            if (m_spotlight.Alpha > 0.5f) m_spotlight.Alpha = 0.5f;

            m_iTimer += gameTime.ElapsedMilli;
            if (m_iTimer > m_iTurnTime) 
                m_iTimer -= m_iTurnTime;

            // At a quarter of the period the rotation equals m_fMaxAngle, and at three quarters it
            // equals its negative. The wrap above keeps the timer ratio between 0 and 1.
            m_spotlight.Rotation = (float)Math.Sin(2 * Math.PI * ((float)m_iTimer / (float)m_iTurnTime)) * m_fMaxAngle;
        }
    }
}
