/*
 * Slime enemy that walks toward the allies and stops to hit the front ally in its column once that
 * ally is within range. It hits on a repeating timer scaled by its speed modifier. RunAI switches
 * between walking and attacking, and atkTimer records whether an attack cycle is under way.
 * InternalDamage counts only damage type 0 and starts the death timing once health runs out.
 */
using Skeleton;
using Renderer;
using Microsoft.Xna.Framework;
using MathTools;
using Microsoft.Xna.Framework.Graphics;
using Player;

namespace Enemies
{
    public class Slime : EnemyUnit
    {
        /// <summary>
        /// Milliseconds built up toward the next hit. Zero means no attack cycle is running, and
        /// RunAI relies on this to change animation only when the state changes.
        /// </summary>
        int atkTimer;

        public Slime(int i, EnemyManager manager)
            : base(i, "outfits/enemies/slime/outfit", 140, 0.5f, manager, true)
        {
            this.m_fSpeed = 140.0f;
        }

        public override int Type()
        {
            return 5;
        }
        
        public override bool DodgesHigh() {
            return true;
        }

        public override void InternalDraw(TimeTracker gameTime) { }

        public override float InternalDamage(int damageType, float damageAmount)
        {
            if (damageType == 0)
            {
                if (this.m_fHealth <= 0f)
                {
                    this.m_iDeathTime = 400.0f;
                    m_character.SetAnimation(3, 200);
                    m_character.AnimSpeed = 2.0f;
                }
                if (this.m_fHealth < 0f)
                {
                    // Below zero health, the overshoot is taken off the returned amount:
                    // damageAmount 30 with health -20 returns 10. The result is clamped so it
                    // never goes below 0.
                    return System.Math.Max(0f, damageAmount + this.m_fHealth);
                }
                return damageAmount;
            }
            return 0f;
        }

        public override void RunAI(TimeTracker gameTime, AllyManager manager, int column)
        {
            if (!IsFloating())
            {
                AllyUnit firstAlly = manager.GetFrontUnit(column, Position.X);
                // Only the X gap is checked, so a negative gap also counts as being in range.
                if (firstAlly != null && Position.X - firstAlly.Position.X < 100)
                {
                    if (atkTimer == 0)
                    {
                        m_character.SetAnimation(2, 200);
                    }
                    atkTimer += gameTime.ElapsedMilli;
                    // With m_fSpeedModifier 2 the period is 500 ms. A timer of 520 drops to 20,
                    // and the kept remainder keeps hits evenly spaced.
                    if (atkTimer > 1000/m_fSpeedModifier)
                    {
                        atkTimer -= (int)(1000/m_fSpeedModifier);
                        firstAlly.Damage(21, this);
                    }
                }
                else
                {
                    if (atkTimer > 0)
                    {
                        atkTimer = 0;
                        m_character.SetAnimation(1, 200);
                    }
                    WalkForward(gameTime);
                }
            }
        }
    }
}
