using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Sets up fights in a stage: the player's cards dropped through the host, enemies made as the
    /// waves make them, and frames played one by one while a test watches.
    /// </summary>
    static class Field
    {
        public static DestroyableUnitsInfo Players
        {
            get { return FiledObjectManager.GetInstance.PlayerDestroyableUnitsInfo; }
        }

        public static DestroyableUnitsInfo Enemies
        {
            get { return FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo; }
        }

        /// <summary>
        /// Stage 1 with its waves and card rolls stopped, so the test places every unit itself.
        /// </summary>
        public static void QuietStage()
        {
            Game.Boot();
            Game.PlayStage(1);
            Game.Find<StageManager>().EnemyNexus.SetUnitStateIdle();
            GameControllUIPanel.GetInstance.GenCardLock();
            GameControllUIPanel.GetInstance.ClearAllCard();
        }

        /// <summary>
        /// Hands out one card and drags it over the world point, as a player does.
        /// </summary>
        public static void Drop(CardCategory category, ColorEnum color, SizeEnum size, int x, int z)
        {
            GameControllUIPanel.GetInstance.unitCardSlots[(int)category].AddUnitCard(color, size);
            Game.Run("drag " + (int)category + " 0 " + x + " " + z);
        }

        /// <summary>
        /// A level-0 enemy unit made as a wave makes it; a frozen one stands and never attacks.
        /// </summary>
        public static DestroyableUnit Enemy(ColorEnum color, SizeEnum size, float x, float z, bool frozen = true)
        {
            DropCardColors cards = GameControllUIPanel.GetInstance.unitCardSlots[0].DB_DropCardDatas;
            cards.GetCardByIndexNumber((int)color, (int)size).MakeEnemyUnit(new Vector3(x, 0, z), 0);
            DestroyableUnit unit = Enemies.DestroyableUnitList.Last();
            if (frozen)
            {
                unit.SetStopOn();
            }
            return unit;
        }

        /// <summary>
        /// Plays the seconds and returns each enemy that joined the list meanwhile, with the time.
        /// </summary>
        public static List<(float time, DestroyableUnit unit, Vector3 at)> Spawns(float seconds)
        {
            HashSet<DestroyableUnit> seen = new HashSet<DestroyableUnit>(Enemies.DestroyableUnitList);
            List<(float, DestroyableUnit, Vector3)> spawns = new List<(float, DestroyableUnit, Vector3)>();
            Game.Until(() =>
            {
                foreach (DestroyableUnit unit in Enemies.DestroyableUnitList.Where(seen.Add))
                {
                    spawns.Add((Time.time, unit, unit.transform.position));
                }
                return false;
            }, seconds);
            return spawns;
        }
    }
}
