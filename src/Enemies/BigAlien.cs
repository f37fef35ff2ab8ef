/*
 * An enemy that advances along its column until an ally unit in front is within 100 units, then
 * plays its attack animation and deals 30 damage each time its attack timer passes 1000 ms divided
 * by the speed modifier. When no ally is that close, it clears the timer, switches back to the
 * walk animation and keeps walking. It does nothing while floating.
 */
using PrototypeDefense;
using System;
using CharImportData;
using Renderer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Enemies
{
    class BigAlien : EnemyUnit
    {
        int atkTimer = 0;
        public BigAlien(int i, EnemyManager manager) : base(i, "outfits/enemies/bigAlien/outfit", 250, 0.7f, manager, true)
        {

        }

        public override int Type()
        {
            return (int)EnemyType.BigAlien;
        }

        public override void InternalDraw(TimeTracker gameTime)
        {
        }

        public override void RunAI(TimeTracker gameTime, Player.AllyManager manager, int column)
        {
            if (!IsFloating())
            {
                var front = manager.GetFrontUnit(column, Position.X);

                if (front != null && Position.X - front.Position.X < 100)
                {
                    if (atkTimer == 0)
                    {
                        m_character.SetAnimation((int)AnimationType.BigAlien_Attack, 200);
                    }
                    atkTimer += gameTime.ElapsedMilli;
                    if (atkTimer > 1000 / m_fSpeedModifier)
                    {
                        // Subtracting one period instead of zeroing keeps the leftover time. With
                        // a modifier of 1, a 1030 ms total hits once and starts the next period at
                        // 30.
                        atkTimer -= (int)(1000 / m_fSpeedModifier);
                        front.Damage(30, this);
                    }
                }
                else
                {
                    if (atkTimer > 0)
                    {
                        atkTimer = 0;
                        m_character.SetAnimation((int)AnimationType.BigAlien_Walk, 200);
                    }
                    WalkForward(gameTime);
                }
            }
        }
    }
}
