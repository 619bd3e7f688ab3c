/*
 * Stores upgrade definitions by id and then level in nested lists, returning a default Upgrade
 * when either index is out of range.
 */
using System;
using System.Collections.Generic;

namespace Parameter
{
    public class UpgradeParameter : Singleton<UpgradeParameter>
    {
        private List< List<Upgrade> > listUpgrade = new List< List <Upgrade> >();

        public void SetUpgradeParameter(Upgrade upgrade)
        {
            // A new id must equal the current count: with ids 0 and 1 stored, id 2 appends a new
            // list, but id 3 makes Insert throw. Levels within an id follow the same rule.
            if (upgrade.id >= listUpgrade.Count)
            {
                List<Upgrade> list = new List<Upgrade>();
                list.Insert(upgrade.level, upgrade);
                listUpgrade.Insert(upgrade.id, list);

            }
            else
            {
                List<Upgrade> list = listUpgrade[upgrade.id];
                list.Insert(upgrade.level, upgrade);
            }
        }

        public Upgrade GetUpgrade(int id, int level)
        {
            Upgrade upgrade = new Upgrade();
            if (id >= 0 && id < listUpgrade.Count && level >= 0 && level < listUpgrade[id].Count)
            {
                upgrade = listUpgrade[id][level];
            }

            return upgrade;


        }
    }
}
