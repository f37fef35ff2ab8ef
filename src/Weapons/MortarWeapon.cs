/*
 * Handles mortar shells fired by allied units. FireAction plays a launch sound and adds a
 * projectile at the firer's joint. Each UpdateWeapon advances every shell. When a shell expires,
 * the update plays a staggered explosion sound, emits a burst of particles, deals distance-scaled
 * damage to nearby enemies and registers the damage for scoring. Spent shells are collected during
 * the pass and removed afterwards, and WeaponDraw draws whatever shells remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Renderer;

namespace Weapons
{
    public class MortarWeapon : Weapon
    {
        SoundEffect expl, launch;
        List<Player.Projectile> m_projectiles;
        /// <summary>
        /// Scratch lists kept across updates and cleared at the start of each one, rather than
        /// created anew.
        /// </summary>
        List<Player.Projectile> removeList = new List<Player.Projectile>();
        List<Enemies.EnemyUnit> allunits = new List<Enemies.EnemyUnit>();

        SpriteImage particleImg;
        public MortarWeapon(Enemies.EnemyManager e, int index)
            : base(e, 4000, index)
        {
            m_projectiles = new List<Player.Projectile>();
            expl = SoundManager.GetSoundEffect("sounds/units/explode1");
            launch = SoundManager.GetSoundEffect("sounds/units/launch1");
            particleImg = SpriteManager.GetImage("images/other/fireparticle");
      
               
        }

        public override void UpdateWeapon(TimeTracker gameTime)
        {
            float range = 200;
            float fMortarDamage = 200;
            int i = 0;

            removeList.Clear();
            allunits.Clear();
            float scoreMod = 0;
            foreach (Player.Projectile p in m_projectiles)
            {
                p.Update(gameTime);
                if (p.Expired)
                {
                    scoreMod += p.ScoreMod;
                    // i counts the explosions in this update, so the last sound argument is 0, 50,
                    // 100 for the first, second and third shell.
                    SoundManager.AddSoundToPlay(expl,.3f,0, i * 50);
                    i++;
                    for (int j = 0; j < 20; j++)
                    {
                        // Each of the twenty particles gets a random angle r, giving a direction
                        // on the unit circle, and a random speed between 50 and 200.
                        float r = SceneRenderer.GetRand(0, MathHelper.TwoPi);
                        ParticleManager.GetParticle().Initialize(particleImg, p.Position, -1, (int)SceneRenderer.GetRand(500f, 1000f), SceneRenderer.GetRand(50, 200) * new Vector2((float)Math.Sin(r), (float)Math.Cos(r)), true, Color.Red, Color.White, 10, 350, true, new Vector2(0, 0));
                    }
                    removeList.Add(p);

                    List<Enemies.EnemyUnit> hitenemies = m_enemyManager.EnemiesInRange(p.Position, range);
                    foreach (Enemies.EnemyUnit enemy in hitenemies)
                    {
                        if (!allunits.Contains(enemy))
                        {
                            allunits.Add(enemy);
                        }
                    }
                    foreach (Enemies.EnemyUnit enemy in allunits)
                    {
                        // Damage falls off linearly with distance. With range 200 and a maximum of
                        // 200, an enemy 50 units away takes 200 * (1 - 50/200) = 150, and one at
                        // the edge takes 0.
                        float damageDist = fMortarDamage * (1 - (enemy.Position - p.Position).Length() / range);
                        float gained = enemy.Damage(0, damageDist);
                        // The amount the enemy reports as taken is scaled by this shell's score
                        // modifier before it is registered.
                        PrototypeDefense.Game1.RegisterDamage(gained * p.ScoreMod);
                    }
                    allunits.Clear();
                }
            }
            scoreMod /= removeList.Count;
            // Expired shells are removed here, after the loop, because m_projectiles cannot be
            // changed while it is being enumerated.
            foreach (Player.Projectile p in removeList)
            {
                m_projectiles.Remove(p);
            }
        }

        public override void WeaponDraw(TimeTracker gameTime)
        {
            foreach (Player.Projectile p in m_projectiles)
            {
                p.Draw(gameTime);
            }
        }

        public override void FireAction(Player.AllyUnit firer, Vector2 startLoc, float groundHeight, int verticalIndex, float pitchMod, float scoreMod)
        {
            Vector2 shootLoc = firer.GetJointPosition(23);
            SoundManager.AddSoundToPlay(launch, .3f, 0, verticalIndex * 50);
            
            // Lanes sit 200 depth units apart before division. For example, lane 2 gives (-1700 +
            // 400 + 54) = -1246 over the divisor. The next line adds a random offset below .0001,
            // so shells in the same lane get slightly different depths.
            float depth = (-1700 + verticalIndex * 200 + 54 ) / PrototypeDefense.Game1.DepthDivisor;
            m_projectiles.Add(new Player.Projectile(SpriteManager.GetSprite("images/units/allyPieces1", new Rectangle(138, 990, 47, 31), shootLoc, depth + SceneRenderer.GetRand(0, .0001f)), shootLoc, groundHeight, 400, new Vector2(240f, -200f), 0, scoreMod, verticalIndex));
        }

    }
}
