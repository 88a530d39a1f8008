/*
 * Holds one planet's state. The internal fields are changed by game code and by actions such as
 * upgrade and send. The public read-only properties are what Lua bots see, so scripts can read a
 * planet but not change it; maxUnits has no property and stays hidden from them.
 */
using UnityEngine;

namespace DefaultNamespace
{
    public class Planet
    {
        internal int level = 0;
        internal int units = 0;
        internal int getsUnitInTurns = 0;
        internal Player owner;
        internal Vector2 position;
        internal int maxUnits;

        public int Level
        {
            get
            {
                return level;
            }
        }

        public int Units
        {
            get
            {
                return units;
            }
        }

        public int GetsUnitInTurns
        {
            get
            {
                return getsUnitInTurns;
            }            
        }

        public Player Owner
        {
            get
            {
                return owner;
            }            
        }

        public Vector2 Position
        {
            get
            {
                return position;
            }
        }
    }
}
