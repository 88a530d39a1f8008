/*
 * Player commands that run later: each GameAction subclass stores its arguments when created and
 * applies them only in Execute. The send and upgrade actions recheck their preconditions at that
 * point and do nothing if one fails, so a queued command that is no longer valid is dropped
 * without an error.
 */
using TMPro;
using UnityEngine;

namespace DefaultNamespace
{
    public abstract class GameAction
    {
        public abstract void Execute();
    }

    public class LogAction : GameAction
    {
        private TMP_Text logger;
        private string log;

        public LogAction(TMP_Text text, string textToLog)
        {
            logger = text;
            log = textToLog;
        }
        public override void Execute()
        {
            Debug.Log(log);
            // Replaces the label's text, so only the latest logged message stays visible.
            logger.text = log;
        }
    }
    public class SendUnitAction : GameAction
    {
        private MakeTurn controller;
        private Planet origin;
        private Planet target;
        private int amount;
        private Player author;

        /// <summary>
        /// With no author, the ownership check in Execute is skipped.
        /// </summary>
        public SendUnitAction(Planet origin, Planet target, MakeTurn controller, int amount)
        {
            this.controller = controller;
            this.origin = origin;
            this.target = target;
            this.amount = amount;
        }

        public SendUnitAction(Planet origin, Planet target, MakeTurn controller, int amount, Player author)
            : this(origin, target, controller, amount)
        {
            this.author = author;
        }

        public override void Execute()
        {
            if (origin == null || target == null) { return; }
            // Units can't be sent from a planet owned by anyone other than the author; owners are
            // compared by reference.
            if (author != null && !ReferenceEquals(origin.owner, author)) { return; }
            if (amount > origin.units) { return; }
            if (amount <= 0) { return; }
            // Units leave the origin at once: a planet with 12 units that sends 5 keeps 7, and the
            // 5 are handed to the controller as travellers.
            origin.units -= amount;
            controller.sendUnits(origin,target,amount);
        }
    }
    
    public class UpgradeAction : GameAction
    {
        private Planet target;
        private Player author;

        public UpgradeAction(Planet targetPlanet, Player author)
        {
            target = targetPlanet;
            this.author = author;
        }

        public override void Execute()
        {
            if (target == null || !Equals(target.owner, author)) { return; }
            // Only levels 0 to 3 can be upgraded, which keeps the cost lookup inside the
            // four-entry table.
            if (target.level >= 4) { return; }
            // The cost uses the level before the upgrade: a level 2 planet with 25 units pays 20,
            // keeps 5 and becomes level 3.
            if (target.units < Constants.UPGRADE_COST_PER_LEVEL[target.level]) { return; }
            target.units -= Constants.UPGRADE_COST_PER_LEVEL[target.level];
            target.level += 1;
        }
    }
}
