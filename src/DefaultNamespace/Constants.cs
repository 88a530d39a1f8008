/*
 * Game tuning values shared by the game code and exposed to Lua bots as the static Constants
 * global.
 */
namespace DefaultNamespace
{
    public class Constants
    {
        public static readonly int[] PRODUCTION_PER_TURN_BY_LEVEL = {20, 15, 10, 8, 5};
        public static readonly int[] MAX_CAPACITY_BY_LEVEL = {10, 20, 25, 35, 50};
        /// <summary>
        /// Has four entries, indexed by a planet's current level from 0 to 3 in UpgradeAction.
        /// </summary>
        public static readonly int[] UPGRADE_COST_PER_LEVEL = {5, 10, 20, 30};
        public const int TURNS_PER_SECOND = 20;
        public const int MAX_LEVEL = 5;

        public const float TRAVEL_SPEED = 0.05f;
    }
}
