/*
 * Describes one group of units moving from an origin planet to a target planet. The internal
 * fields are for game code, and the public getters are the read-only view that Lua bots get from
 * get_travelling_units.
 */
using UnityEngine;

namespace DefaultNamespace.TravellingUnit
{
    public class TravellingUnitObject
    {
        internal Vector2 position;
        internal Planet target;
        internal Planet origin;
        internal int amount;
        internal Player owner;


        public Vector2 Position
        {
            get
            {
                return position;
            }
        }
        
        public Planet Target
        {
            get
            {
                return target;
            }            
        }

        
        public Planet Origin
        {
            get
            {
                return origin;
            }
        }

        public int Amount
        {
            get
            {
                return amount;
            }
        }
        
        public Player Owner
        {
            get {
                return owner;
            }
        }
    }
}
