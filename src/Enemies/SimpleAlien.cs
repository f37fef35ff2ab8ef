/*
 * An enemy that walks along its column toward the allied units. When the front ally is close, it
 * stops and hits that ally for a fixed amount of damage, at a rate set by its speed modifier.
 */
using System;
using Microsoft.Xna.Framework;
using Renderer;

namespace Enemies
{
    class SimpleAlien : Enemies.EnemyUnit
    {
        /// <summary>
        /// Milliseconds counted toward the next hit. Zero means no attack is under way, which the
        /// code uses both to start the attack animation and to notice when the alien has left
        /// melee.
        /// </summary>
        private int atkTimer;
        public SimpleAlien(int i, EnemyManager manager)
            : base(i, "outfits/enemies/alien/outfit", 100, 0.65f, manager, true)
        {
        }


        public override int Type()
        {
            return 2;
        }

        public override void InternalDraw(TimeTracker gameTime)
        {
            return;
        }

        public override void RunAI(TimeTracker gameTime, Player.AllyManager manager, int column)
        {
            if (!IsFloating())
            {
                Player.AllyUnit target = manager.GetFrontUnit(column, Position.X);
                if (target != null && Position.X - target.Position.X < 100)
                {
                    if (atkTimer == 0)
                    {
                        //	reset the animation
                        m_character.SetAnimation(2, 200);
                    }
                    atkTimer += gameTime.ElapsedMilli;
                    // The hit interval shrinks as the speed modifier grows: with a modifier of 2,
                    // a hit lands every 500 ms. Subtracting the interval, instead of zeroing the
                    // timer, keeps the leftover time so that hits do not drift.
                    if (atkTimer > 1000f / m_fSpeedModifier)
                    {
                        atkTimer -= (int)(1000f / m_fSpeedModifier);
                        target.Damage(21, this);
                    }
                }
                else
                {
                    if (atkTimer > 0)
                    {
                        //	reset the attack timer
                        atkTimer = 0;

                        //	start walking again
                        m_character.SetAnimation(1, 200);
                    }
                    WalkForward(gameTime);
                }
            }
        }
    }
}
