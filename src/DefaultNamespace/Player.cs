/*
 * Base class for both kinds of player. Each player has an action list that starts empty and that
 * BotPlayer fills from Lua. The display name defaults to "Physical", and BotPlayer overwrites it
 * with "Bot".
 */
using System.Collections.Generic;

namespace DefaultNamespace
{
    public enum PlayerNumber
    {
        Player1,
        Player2,
        None
    }

    public abstract class Player
    {
        internal PlayerNumber playerNum;
        internal List<GameAction> actions;
        internal string humanReadableName;

        internal Player(PlayerNumber number)
        {
            playerNum = number;
            humanReadableName = "Physical";
            actions = new List<GameAction>();
        }

        public PlayerNumber PlayerNum
        {
            get
            {
                return playerNum;
            }
            
        }

        public string HumanReadableName
        {
            get
            {
                return humanReadableName;
            }            
        }
    
        internal abstract void Execute();
    }
}
