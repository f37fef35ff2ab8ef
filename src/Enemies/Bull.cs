/*
 * An enemy that alternates running and resting until an ally unit in its column is within 100
 * units ahead, then fights it. Arriving while runTimer is still positive lands a single 12-damage
 * ram and clears both timers. After that it slam-attacks for 21 damage whenever its attack timer
 * passes 1000 ms divided by the speed modifier. Away from allies it runs for one such period,
 * rests for about one more and repeats. It does nothing while floating.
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
    public class Bull : EnemyUnit
    {
        int atkTimer = 0;
        int runTimer = 0;
        int restTimer = 0;
        public Bull(int i, EnemyManager manager) : base(i, "outfits/enemies/bull/outfit", 120, 0.65f, manager, true)
        {
            m_fSpeed = 500;
        }

        public override int Type()
        {
            return (int)EnemyType.Brahmin;
        }

        public override void InternalDraw(TimeTracker gameTime)
        {
        }

        public override void Initialize()
        {
            // A random start between -200 and 200 makes the first run up to 200 ms longer or
            // shorter than one period, so bulls spawned together fall out of step.
            runTimer = (int)SceneRenderer.GetRand(-200, 200);
        }

        public override void RunAI(TimeTracker gameTime, Player.AllyManager manager, int column)
        {
            if (!IsFloating())
            {
                var front = manager.GetFrontUnit(column, Position.X);

                if (front != null && Position.X - front.Position.X < 100)
                {
                    if (runTimer > 0) // if charging reset
                    {
                        runTimer = 0;
                        atkTimer = 0;
                        front.Damage(12, this);
                    }
                    else
                    {
                        // After a ram, atkTimer is zero here, so the slam animation starts on the
                        // next frame in contact.
                        if (atkTimer == 0)
                        {
                            m_character.SetAnimation((int)AnimationType.Bull_SlamAttack, 200);
                        }
                        atkTimer += gameTime.ElapsedMilli;
                        if (atkTimer > 1000 / m_fSpeedModifier)
                        {
                            atkTimer -= (int)(1000 / m_fSpeedModifier);
                            front.Damage(21, this);
                        }
                    }
                }
                else
                {
                    if (restTimer == 0 && runTimer < 1000 / m_fSpeedModifier)
                    {
                        runTimer += gameTime.ElapsedMilli;
                        if (atkTimer > 0)
                        {
                            atkTimer = 0; 
                            m_character.SetAnimation((int)AnimationType.Bull_Run, 200);
                        }
                        WalkForward(gameTime);
                    }
                    else
                    {
                        // Example with a modifier of 1: once runTimer reaches 1000, this frame
                        // starts the rest and zeroes runTimer. Later frames, with restTimer
                        // non-zero, add to it below until it passes 1000, and resetting it to 0
                        // lets running resume.
                        if (runTimer >= 1000 / m_fSpeedModifier)
                        {
                            restTimer += gameTime.ElapsedMilli;
                            runTimer = 0;
                        }
                        else
                        {
                            restTimer += gameTime.ElapsedMilli;
                            if (restTimer > 1000 / m_fSpeedModifier)
                            {
                                restTimer = 0;
                            }
                        }
                    }
                }
            }
        }
    }
}
