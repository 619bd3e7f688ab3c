/*
 * Plain value structs hold a tower's stats and an upgrade entry. Because they are structs,
 * assigning or passing one copies every field, so editing the copy leaves the original unchanged.
 */
namespace Parameter {
    public struct Tower {
        public int id;
        public string name;
        public int level;
        public int buyPrice;
        public int reload;
        public int range;
        public string description;
        public int damage;
        public int crystal;
        public int slowPercent;
        public int aoe;
        public int minPercentDamage;  // ความแรงน้อยสุด (percent)
        public bool  isAttackAir;
        public int bulletSpeed;
        public int sellPrice;
        public bool isLock;
    }

    public struct Upgrade {
        public int id;
        public int level;
        /// <summary>
        /// The string is unchecked, and nothing here ties it to any Tower field.
        /// </summary>
        public string param;
        public int percent;
        public int mission;
        public int cost;
        public string name;
        public string desc;
    }

}
