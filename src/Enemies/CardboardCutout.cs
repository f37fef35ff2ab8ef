/*
 * Defines an enemy that holds a fixed spot in its row. It is placed at construction and again on
 * Initialize, which also bursts ten particles. It takes only red damage and draws nothing of its
 * own, and its AI step snaps it back to its grounded point on every tick.
 */
using System;
using System.Linq;
using Renderer;
using Skeleton;
using Player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Enemies
{
    class CardboardCutout : EnemyUnit
    {
        public CardboardCutout(int i, EnemyManager manager)
            : base(i, "outfits/enemies/cardboard/outfit", 200, 0.5f, manager, true)
        {
            // The unit sits 200 units in from the right screen edge, and each row is 60 units
            // lower, so row 2 sits at y = 250 + 120 = 370.
            m_character.WorldPosition = new Vector2(Renderer.SceneRenderer.GetScreenDim().X - 200f, 250 + i * 60);
            m_vGroundedPosition = m_character.WorldPosition;
        }

        public override int Type()
        {
            return (int)donut.CARDBOARD_CUTOUT;
        }
        public override void Initialize()
        {
            m_character.WorldPosition = new Vector2(Renderer.SceneRenderer.GetScreenDim().X - 200f, 250 + m_iRow * 60);
            m_vGroundedPosition = m_character.WorldPosition;

            SpriteImage image = SpriteManager.GetImage("images/controls/weaponCharge");

            // Each of the ten particles starts 50 units above the grounded point with a random
            // speed of 100 to 300 along a random angle, using sin and cos of that angle as the
            // direction.
            for (int i = 0; i < 10; i++)
            {
                float r = SceneRenderer.GetRand(100, 300);
                float a = SceneRenderer.GetRand(0, MathHelper.TwoPi);
                ParticleManager.GetParticle().Initialize(image, m_vGroundedPosition - new Vector2(0,50),
                    0.8f, 1000, r * new Vector2(
                    (float)Math.Sin(a),
                    (float)Math.Cos(a)),
                    true, Color.White, Color.White, 50, 100, false, Vector2.Zero);
            }

        }
        /// <summary>
        /// Any hit resets the goal float position to -1. Only red damage counts. When health is
        /// already below zero, the overshoot is taken off the damage: health -30 with damage 50
        /// gives 20, and health -80 gives 0.
        /// </summary>
        public override float InternalDamage(int damageType, float damageAmount)
        {
            m_fGoalFloatPosition = -1;
            if (damageType == (int)donut.RED)
            {
                if (m_fHealth < 0)
                {
                    return Math.Max(0, damageAmount + m_fHealth);
                }

                return damageAmount;
            }

            return 0;
        }

        public override void InternalDraw(TimeTracker gameTime) { }
        /// <summary>
        /// Every tick puts the unit back on its grounded point, so any displacement from elsewhere
        /// is undone.
        /// </summary>
        public override void RunAI(TimeTracker gameTime, AllyManager manager, int column)
        {
            m_character.WorldPosition = m_vGroundedPosition;
        }
    }
}
