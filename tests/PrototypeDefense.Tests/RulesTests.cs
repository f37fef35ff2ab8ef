/*
 * Checks game rules directly on enemies, weapons and beat timing. Enemy managers are built from
 * spawn tuples and advanced in fixed 100 ms steps, with the score read back from Game1.RoundScore.
 */
using System.Collections.Generic;
using Enemies;
using Parser;
using Player;
using Rates;
using Renderer;
using Weapons;
using Xunit;
using static PrototypeDefense.Tests.GameHost;

namespace PrototypeDefense.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Each tuple is (spawn time in ms, lane, enemy type), turned into a LevelData.Spawn.
        /// </summary>
        private static EnemyManager Enemies(params (int time, int lane, int type)[] spawns)
        {
            List<LevelData.Spawn> list = new List<LevelData.Spawn>();
            foreach ((int time, int lane, int type) s in spawns)
            {
                list.Add(new LevelData.Spawn { Time = s.time, Lane = s.lane, Type = s.type });
            }
            return new EnemyManager(list);
        }

        [Fact]
        public void OnlyRedDamageCountsAndNotPastZeroHealth()
        {
            Run(() =>
            {
                Bull bull = new Bull(0, Enemies());
                // Damage returns what was actually taken: the first type takes 0, then RED takes
                // 50, 50, the last 20 and then 0. That gives this Bull 120 health in all.
                Assert.Equal(0, bull.Damage(1, 50));
                Assert.Equal(50, bull.Damage((int)donut.RED, 50));
                Assert.Equal(50, bull.Damage((int)donut.RED, 50));
                Assert.Equal(20, bull.Damage((int)donut.RED, 50));
                Assert.Equal(0, bull.Damage((int)donut.RED, 50));
                Assert.False(bull.IsAlive);
            });
        }

        [Fact]
        public void TheFrontEnemyIsTheNearestAheadAndAHighAttackPassesOverSlimes()
        {
            Run(() =>
            {
                EnemyManager enemies = Enemies((0, 0, 5), (1000, 0, (int)EnemyType.Brahmin), (0, 1, 2));
                Weapon laser = new LaserWeapon(enemies, (int)Screens.WeaponTypes.WEAP_LASER);
                AllyManager allies = new AllyManager(new Weapon[] { laser, laser, laser, laser, laser });
                // Eleven 100 ms steps are 1100 ms, so the enemy spawned at 1000 is already out.
                for (int i = 0; i < 11; i++)
                {
                    enemies.Update(new TimeTracker(100), allies);
                }

                // A low query from 150 in lane 0 finds the Slime. A high query passes over it to
                // the Bull, as does a query starting just past the Slime's X.
                EnemyUnit slime = enemies.GetFrontEnemy(0, 150, false);
                Assert.IsType<Slime>(slime);
                Assert.IsType<Bull>(enemies.GetFrontEnemy(0, 150, true));
                Assert.IsType<Bull>(enemies.GetFrontEnemy(0, slime.Position.X + 1, false));
                // Lane 2 has no spawns, so the query returns null.
                Assert.Null(enemies.GetFrontEnemy(2, 150, false));
            });
        }

        [Fact]
        public void TheBeatStaysComingUntilItsWindowIsOver()
        {
            RateManager beats = new RateManager(new List<int> { 600, 300 }, 2400, 150);
            // Delays repeat in order: 2400, +600 = 3000, +300 = 3300, +600 = 3900.
            Assert.Equal(new[] { 2400, 3000, 3300, 3900 }, new[] { beats.TransitionToIndex(0), beats.TransitionToIndex(1), beats.TransitionToIndex(2), beats.TransitionToIndex(3) });

            // At 2550 the offset is exactly 150, the window's edge, so the beat has not fired yet.
            Assert.False(beats.Update(new TimeTracker(2550)));
            Assert.Equal(150, beats.OffsetFromBeat());
            // One more millisecond fires it, and the coming beat becomes 3000. The offset is now
            // 2551 − 3000 = −449.
            Assert.True(beats.Update(new TimeTracker(1)));
            Assert.Equal(3000, beats.TransitionToIndex(0));
            Assert.Equal(-449, beats.OffsetFromBeat());
            Assert.Equal(-1, beats.TransitionToIndex(10));
        }

        /// <summary>
        /// Two shells fired together land in the same update; each scores with its own ScoreMod.
        /// </summary>
        [Fact]
        public void EachMortarShellScoresWithItsOwnScoreMod()
        {
            Run(() =>
            {
                float single = MortarScore(1.0f);
                float pair = MortarScore(1.0f, 0.0f);

                Assert.True(single > 0);
                Assert.Equal(single, pair, 3);
            });
        }

        private static float MortarScore(params float[] scoreMods)
        {
            // One BigAlien in lane 2 from time 0. 180 steps of 100 ms give it 18 seconds to
            // advance toward the allies.
            EnemyManager enemies = Enemies((0, 2, (int)EnemyType.BigAlien));
            MortarWeapon mortar = new MortarWeapon(enemies, (int)Screens.WeaponTypes.WEAP_MORTAR);
            AllyManager allies = new AllyManager(new Weapon[] { mortar, mortar, mortar, mortar, mortar });
            for (int i = 0; i < 180; i++)
            {
                enemies.Update(new TimeTracker(100), allies);
            }
            // Reset just before firing, so only the shells' hits are counted.
            Game1.RoundScore = 0;
            AllyUnit firer = allies.GetFrontUnit(2, 0);
            foreach (float mod in scoreMods)
            {
                mortar.FireAction(firer, firer.Position, firer.Position.Y, 2, 0, mod);
            }
            // A hundred 16 ms updates (1.6 s) let every shell land.
            for (int i = 0; i < 100; i++)
            {
                mortar.UpdateWeapon(new TimeTracker(16));
            }
            return Game1.RoundScore;
        }
    }
}
