/*
 * Weapon that fires an instant beam along one of five lanes, damaging the front enemy and drawing
 * a three-part beam that fades out. FireAction damages the target, spawns hit particles, lays out
 * that lane's beam sprites and activates shards up to the beam's end. WeaponDraw then draws and
 * fades every visible lane. The beam sprites are the state the two methods share.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Player;
using Enemies;
using Renderer;
using MathTools;
using PrototypeDefense;

namespace Weapons
{
    public class LaserWeapon : Weapon
    {
        private SoundEffect laser;
        private SpriteImage particleImg;

        /// <summary>
        /// Indexed by lane, then part: 0 is the start cap, 1 is a one-pixel body strip stretched to
        /// fill the gap, and 2 is the end cap. verticalIndex must be 0 to 4.
        /// </summary>
        private RenderSprite[,] beamSpr;

        public LaserWeapon(EnemyManager e, int index)
            : base(e, 1, index)
        {
            laser = SoundManager.GetSoundEffect("sounds/units/laser1");

            particleImg = SpriteManager.GetImage("images/units/allyPieces1", new Rectangle(602, 893, 128, 28));

            beamSpr = new RenderSprite[5, 3];
            for (int i = 0; i < 5; ++i)
            {
                // Depth rises by 200 per lane before division, from -1650 for lane 0 to -850 for
                // lane 4.
                float layer = (float)(-1700+i*200+50)/Game1.DepthDivisor;
                this.beamSpr[i,0] = SpriteManager.GetSprite("images/weapons/bluebeam",new Rectangle(0,0,182,163),Vector2.Zero, layer);
                this.beamSpr[i, 0].Alpha = 0f;
                this.beamSpr[i, 1] = SpriteManager.GetSprite("images/weapons/bluebeambody", new Rectangle(0, 0, 1, 163), Vector2.Zero, layer);
                this.beamSpr[i, 1].Alpha = 0f;
                this.beamSpr[i,2] = SpriteManager.GetSprite("images/weapons/bluebeam",new Rectangle(182,0, 122, 163),Vector2.Zero, layer);
                this.beamSpr[i, 2].Alpha = 0f;
            }
        }


        public override void FireAction(AllyUnit firer, Vector2 startLoc, float groundHeight, int verticalIndex, float pitchMod, float scoreMod)
        {
            SoundManager.AddSoundToPlay(this.laser, 0.5f, 1.0f, verticalIndex * 50);

            EnemyUnit enemy = m_enemyManager.GetFrontEnemy(verticalIndex, startLoc.X, false);

            // With no enemy in the lane, the beam runs to the right edge of the screen.
            float xDest = SceneRenderer.GetScreenDim().X;
            Vector2 laserLoc = firer.GetJointPosition(23);

            if (enemy != null)
            {
                xDest = enemy.Position.X;

                // Damage is type 0 at 34 points. The score records the amount Damage returns,
                // multiplied by scoreMod.
                float dmgDealt = enemy.Damage(0, 34f);
                enemy.InternalLaserDamage(34.0f);
                Game1.RegisterDamage(dmgDealt * scoreMod);

                for (int i = 0; i < 10; ++i)
                {
                    // Particles start at the enemy's X, at the beam's height, and fly leftward. X
                    // velocity runs from -260 to -520 and Y velocity from -390 to 390, and each
                    // particle is rotated to face its velocity.
                    Vector2 offsetVel = 1.3f * new Vector2(-SceneRenderer.GetRand(200.0f, 400.0f), SceneRenderer.GetRand(-300.0f, 300.0f));
                    float rot = VectorTools.GetAngleFromVector(offsetVel);
                    Vector2 destPos = new Vector2(enemy.Position.X, laserLoc.Y);
                    ParticleManager.GetParticle().Initialize(this.particleImg, destPos, -1, (int)SceneRenderer.GetRand(700, 900), offsetVel, 
                        true, Color.White, Color.White, 30f, 30f, true , 
                        new Vector2(0.0f, 100.0f), rot, 0.0f);
                }
            }

            if (enemy != null)
            {
                xDest = enemy.Position.X;
            }

            Vector2 loc1 = laserLoc - new Vector2(72 - this.beamSpr[verticalIndex, 0].GetSpriteImage().Width / 2, 0);
            Vector2 loc3 = new Vector2(xDest - this.beamSpr[verticalIndex, 2].GetSpriteImage().Width / 2 + 63, laserLoc.Y);
            // xDif is the gap between the start cap's right edge and the end cap's left edge.
            // Example: laser X 300, cap widths 182 and 122, and xDest 900 put loc1 at 319 (right
            // edge 410) and loc3 at 902 (left edge 841). That makes xDif 431 and puts loc2 at
            // 625.5, the midpoint of the gap.
            float xDif = loc3.X - this.beamSpr[verticalIndex, 2].GetSpriteImage().Width / 2 - (loc1.X + this.beamSpr[verticalIndex, 0].GetSpriteImage().Width / 2);
            Vector2 loc2 = loc3 - new Vector2(this.beamSpr[verticalIndex, 2].GetSpriteImage().Width / 2 + xDif / 2, 0);

            if (xDif > 0f)
            {
                this.beamSpr[verticalIndex, 0].SurfaceScale = new Vector2(this.beamSpr[verticalIndex, 0].GetSpriteImage().Width, this.beamSpr[verticalIndex, 0].GetSpriteImage().Height);
                this.beamSpr[verticalIndex, 2].SurfaceScale = new Vector2(this.beamSpr[verticalIndex, 2].GetSpriteImage().Width, this.beamSpr[verticalIndex, 2].GetSpriteImage().Height);
                // The caps return to their natural size, and the body is stretched to exactly the
                // width of the gap.
                this.beamSpr[verticalIndex, 1].SurfaceScale = new Vector2(xDif, this.beamSpr[verticalIndex, 1].SurfaceScale.Y);

                this.beamSpr[verticalIndex, 0].Position = loc1;
                this.beamSpr[verticalIndex, 1].Position = loc2;
                this.beamSpr[verticalIndex, 2].Position = loc3;
                this.beamSpr[verticalIndex, 0].Alpha = 1f;
                this.beamSpr[verticalIndex, 1].Alpha = 1f;
                this.beamSpr[verticalIndex, 2].Alpha = 1f;
            }
            else
            {
                // When the gap is not positive, the body is hidden and the start cap is resized
                // instead. A distance of 100 gives about 179.9, and taking off the 122-wide end
                // cap leaves a start width of about 57.9. The 130 floor keeps that width at 8 or
                // more.
                float desiredWidth = (xDest - laserLoc.X) / 0.5559211f;
                if (desiredWidth < 130f)
                    desiredWidth = 130f;

                float trueWidth = desiredWidth - 122f;
                this.beamSpr[verticalIndex, 0].SurfaceScale = new Vector2(trueWidth, this.beamSpr[verticalIndex, 0].SurfaceScale.Y);
                this.beamSpr[verticalIndex, 2].SurfaceScale = new Vector2(this.beamSpr[verticalIndex, 2].GetSpriteImage().Width, this.beamSpr[verticalIndex, 2].GetSpriteImage().Height);

                loc1 = new Vector2(laserLoc.X + this.beamSpr[verticalIndex, 0].SurfaceScale.X * 0.23684211f, laserLoc.Y);
                // The end cap is placed so its left edge meets the start cap's right edge.
                loc3 = loc1 + new Vector2(this.beamSpr[verticalIndex, 0].SurfaceScale.X / 2 + this.beamSpr[verticalIndex, 2].SurfaceScale.X / 2, 0);

                this.beamSpr[verticalIndex, 0].Position = loc1;
                this.beamSpr[verticalIndex, 2].Position = loc3;
                this.beamSpr[verticalIndex, 0].Alpha = 1f;
                this.beamSpr[verticalIndex, 1].Alpha = 0f;
                this.beamSpr[verticalIndex, 2].Alpha = 1f;
            }

            // Shards are activated from the firing X to 50 units past the beam's end.
            this.m_enemyManager.ActivateShards(verticalIndex, startLoc.X, xDest + 50.0f);
        }

        public override void WeaponDraw(TimeTracker gameTime)
        {
            for (int i = 0; i < 5; ++i)
            {
                if (this.beamSpr[i, 0].Alpha > 0f)
                {
                    this.beamSpr[i, 0].Draw(gameTime);
                    if (this.beamSpr[i, 1].Alpha > 0f)
                    {
                        this.beamSpr[i, 1].Draw(gameTime);
                    }
                    this.beamSpr[i, 2].Draw(gameTime);
                }
                // Every lane fades by gameTime.FractionOfSecond on each call, whether drawn or
                // not. Once the start cap reaches zero, all three parts are clamped to zero, so
                // the body and end cap never stay visible on their own.
                this.beamSpr[i, 0].Alpha -= gameTime.FractionOfSecond;
                this.beamSpr[i, 1].Alpha -= gameTime.FractionOfSecond;
                this.beamSpr[i, 2].Alpha -= gameTime.FractionOfSecond;
                if (this.beamSpr[i, 0].Alpha <= 0f)
                {
                    this.beamSpr[i, 0].Alpha = 0f;
                    this.beamSpr[i, 1].Alpha = 0f;
                    this.beamSpr[i, 2].Alpha = 0f;
                }
            }
        }
    }
}
