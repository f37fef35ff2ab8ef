using Enemies;
using Microsoft.Xna.Framework;
using PrototypeDefense;
using Renderer;
using Screens;
using Skeleton;
using Weapons;

namespace Player
{
    /// <summary>
    /// An ally holding the left end of its lane with a weapon; it fires when its fret is hit on
    /// the beat and the weapon has reloaded.
    /// </summary>
    public class AllyUnit
    {
        private const float MAX_HEALTH = 100.0f;

        private CharacterManager m_character;
        private Weapon m_weapon;
        private int m_iLane;
        private float m_fHealth;
        private int m_iReload;

        public AllyUnit(int lane, Weapon weapon)
        {
            m_iLane = lane;
            m_weapon = weapon;
            m_fHealth = MAX_HEALTH;
            m_character = new CharacterManager(weapon.Index == (int)WeaponTypes.WEAP_MORTAR ? "outfits/allies/pyro/outfit" : "outfits/allies/laser/outfit");
            m_character.SetWorldScale(0.5f);
            m_character.WorldPosition = new Vector2(150, 250 + 60 * lane);
            m_character.Depth = (-1700 + 200 * lane + 100) / Game1.DepthDivisor;
        }

        public Vector2 Position
        {
            get { return m_character.WorldPosition; }
        }

        public bool IsAlive
        {
            get { return m_fHealth > 0; }
        }

        public bool Hurt
        {
            get { return m_fHealth < MAX_HEALTH; }
        }

        public void Damage(int amount, EnemyUnit attacker)
        {
            m_fHealth -= amount;
        }

        /// <summary>
        /// The placeholder has no skeleton: every joint, the gun (23) among them, is at its right
        /// hand.
        /// </summary>
        public Vector2 GetJointPosition(int joint)
        {
            return Position + new Vector2(40, -60);
        }

        public void Fire(float scoreMod)
        {
            if (m_iReload <= 0)
            {
                m_weapon.FireAction(this, Position, Position.Y, m_iLane, 0, scoreMod);
                m_iReload = m_weapon.ReloadTime;
            }
        }

        public void Update(TimeTracker gameTime)
        {
            m_iReload -= gameTime.ElapsedMilli;
            m_character.Update(gameTime);
        }

        public void Draw(TimeTracker gameTime)
        {
            m_character.Draw(gameTime);
        }
    }
}
