using Microsoft.Xna.Framework;
using PrototypeDefense;
using Renderer;
using Skeleton;

namespace Enemies
{
    /// <summary>
    /// Type ids of the enemies; SimpleAlien is 2 and Slime 5.
    /// </summary>
    public enum EnemyType
    {
        BigAlien = 3,
        Brahmin = 4
    }

    /// <summary>
    /// RED is the damage type that lowers health; CARDBOARD_CUTOUT is the cutout's type id.
    /// </summary>
    public enum donut
    {
        RED = 0,
        CARDBOARD_CUTOUT = 1
    }

    /// <summary>
    /// An enemy that enters its row from the right edge of the screen and walks left.
    /// </summary>
    public abstract class EnemyUnit
    {
        protected CharacterManager m_character;
        /// <summary>
        /// Walking speed in pixels per second.
        /// </summary>
        protected float m_fSpeed;
        /// <summary>
        /// Attack rate from the difficulty: 0.75 on easy, 1 on normal, 1.25 on hard.
        /// </summary>
        protected float m_fSpeedModifier;
        protected Vector2 m_vGroundedPosition;
        protected int m_iRow;
        /// <summary>
        /// The height the enemy floats to, -1 for none.
        /// </summary>
        protected float m_fGoalFloatPosition;
        protected float m_fHealth;
        /// <summary>
        /// Milliseconds a dead enemy stays before it is removed.
        /// </summary>
        protected float m_iDeathTime;

        public EnemyUnit(int row, string outfit, float health, float scale, EnemyManager manager, bool facesLeft)
        {
            m_iRow = row;
            m_fHealth = health;
            m_fSpeed = 40.0f;
            m_fSpeedModifier = 0.75f + 0.25f * Game1.GetDifficulty();
            m_fGoalFloatPosition = -1;
            m_character = new CharacterManager(outfit);
            m_character.SetWorldScale(scale);
            m_character.Mirror = facesLeft;
            m_character.WorldPosition = new Vector2(SceneRenderer.GetScreenDim().X + 50, 250 + 60 * row);
            m_character.Depth = (-1700 + 200 * row + 100) / Game1.DepthDivisor;
            m_character.SetAnimation(1, 0);
            m_vGroundedPosition = m_character.WorldPosition;
        }

        public abstract int Type();

        public abstract void InternalDraw(TimeTracker gameTime);

        public abstract void RunAI(TimeTracker gameTime, Player.AllyManager manager, int column);

        /// <summary>
        /// Called once when the enemy spawns.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// The damage that counts: only red, and none of what went past zero health.
        /// </summary>
        public virtual float InternalDamage(int damageType, float damageAmount)
        {
            if (damageType == (int)donut.RED)
            {
                if (m_fHealth < 0)
                {
                    return System.Math.Max(0, damageAmount + m_fHealth);
                }
                return damageAmount;
            }
            return 0;
        }

        public virtual bool DodgesHigh()
        {
            return false;
        }

        public virtual void InternalLaserDamage(float damageAmount)
        {
        }

        /// <summary>
        /// Red damage lowers health; returns the damage that counts for the score.
        /// </summary>
        public float Damage(int damageType, float damageAmount)
        {
            if (damageType == (int)donut.RED)
            {
                m_fHealth -= damageAmount;
            }
            return InternalDamage(damageType, damageAmount);
        }

        public Vector2 Position
        {
            get { return m_character.WorldPosition; }
        }

        public int Row
        {
            get { return m_iRow; }
        }

        public bool IsAlive
        {
            get { return m_fHealth > 0; }
        }

        /// <summary>
        /// Dead, and its death time is over.
        /// </summary>
        public bool IsGone
        {
            get { return m_fHealth <= 0 && m_iDeathTime <= 0; }
        }

        public bool IsFloating()
        {
            return m_fGoalFloatPosition >= 0;
        }

        protected void WalkForward(TimeTracker gameTime)
        {
            m_character.WorldPosition -= new Vector2(m_fSpeed * gameTime.FractionOfSecond, 0);
            m_vGroundedPosition = m_character.WorldPosition;
        }

        public void Update(TimeTracker gameTime, Player.AllyManager manager)
        {
            if (IsAlive)
            {
                RunAI(gameTime, manager, m_iRow);
            }
            else
            {
                m_iDeathTime -= gameTime.ElapsedMilli;
            }
            m_character.Update(gameTime);
        }

        public void Draw(TimeTracker gameTime)
        {
            m_character.Draw(gameTime);
            InternalDraw(gameTime);
        }
    }
}
