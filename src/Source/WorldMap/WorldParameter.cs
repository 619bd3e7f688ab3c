/*
 * Enums for world-map button states and upgrade types; their defaults are Lock and damage.
 */
namespace WorldMap {
    public enum ButtonItemState { Lock ,Unlock, Done};
    public enum UpgradeType {damage, stun};
}
