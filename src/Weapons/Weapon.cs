using Enemies;
using Microsoft.Xna.Framework;
using Player;
using Renderer;

namespace Weapons
{
    /// <summary>
    /// A kind of weapon; one instance serves the allies of every lane that carry it.
    /// </summary>
    public abstract class Weapon
    {
        protected EnemyManager m_enemyManager;

        /// <summary>
        /// Index is the weapon's WeaponTypes value; an ally fires it again after the reload time
        /// in milliseconds.
        /// </summary>
        public Weapon(EnemyManager enemyManager, int reloadTime, int index)
        {
            m_enemyManager = enemyManager;
            ReloadTime = reloadTime;
            Index = index;
        }

        public int ReloadTime { get; private set; }

        public int Index { get; private set; }

        public abstract void FireAction(AllyUnit firer, Vector2 startLoc, float groundHeight, int verticalIndex, float pitchMod, float scoreMod);

        public abstract void WeaponDraw(TimeTracker gameTime);

        public virtual void UpdateWeapon(TimeTracker gameTime)
        {
        }
    }
}
