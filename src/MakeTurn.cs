/*
 * Runs the match on a fixed turn clock. Start gathers the Planet of every PlanetScript, makes each
 * side a PhysicalPlayer or a BotPlayer from Global.values, then gives the planets their first
 * owners. Update turns frame time into whole turns; each turn lets the players queue actions, runs
 * them, grows owned planets, moves the groups that sendUnits put in travellingUnits, and ends the
 * match once a side has no planet and no group in flight, calling every hook with the winner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DefaultNamespace;
using DefaultNamespace.TravellingUnit;
using TMPro;
using UnityEngine;

/// <summary>
/// Runs the match on the GameController object: makes both players from Global.values, then plays
/// Constants.TURNS_PER_SECOND turns a second until one side has neither planets nor travelling units.
/// </summary>
public class MakeTurn : MonoBehaviour
{
    public Player player1;
    public Player player2;
    public List<TravellingUnitScript> travellingUnits = new List<TravellingUnitScript>();
    public List<Action<PlayerNumber>> onGameEndHooks = new List<Action<PlayerNumber>>();
    [SerializeField] private TMP_Text logText;
    // One array for the whole match, so bots see the planets live.
    private Planet[] planets;
    private float sinceLastTurn;
    private bool gameOver;
    private readonly List<Player> failedBots = new List<Player>();

    void Start()
    {
        var planetScripts = FindObjectsByType<PlanetScript>(FindObjectsSortMode.None);
        // The array must exist before the players are made, since each BotPlayer is handed it.
        planets = planetScripts.Select(script => script.planet).ToArray();
        player1 = MakePlayer("Player1", PlayerNumber.Player1);
        player2 = MakePlayer("Player2", PlayerNumber.Player2);
        foreach (var script in planetScripts)
        {
            script.planet.owner = script.InitialOwner == InitialOwner.Player1 ? player1
                : script.InitialOwner == InitialOwner.Player2 ? player2 : null;
        }
    }

    Player MakePlayer(string side, PlayerNumber number)
    {
        // Only the exact value "yes" makes a person; any other value gives a bot.
        if (Global.values[side + "Physical"] == "yes")
        {
            return new PhysicalPlayer(number);
        }
        return new BotPlayer(planets, this, Global.values[side + "Code"], number, logText);
    }

    void Update()
    {
        if (Global.paused)
        {
            return;
        }
        sinceLastTurn += Time.deltaTime;
        // The remainder carries over: if a frame adds 0.25 s and a turn lasts 0.1 s, two turns run
        // and 0.05 s waits. The gameOver check stops further turns in the frame that ends the
        // match.
        while (!gameOver && sinceLastTurn >= 1f / Constants.TURNS_PER_SECOND)
        {
            sinceLastTurn -= 1f / Constants.TURNS_PER_SECOND;
            Turn();
        }
    }

    void Turn()
    {
        var players = new[] { player1, player2 };
        // A bot whose Lua fails prints its error once and sits the rest of the match out.
        foreach (var player in players.Except(failedBots))
        {
            // Actions a bot queued before it threw still run below, because that loop covers both
            // players.
            try { player.Execute(); }
            catch (Exception e)
            {
                failedBots.Add(player);
                Debug.Log(player.playerNum + ": " + ((e as MoonSharp.Interpreter.InterpreterException)?.DecoratedMessage ?? e.Message));
            }
        }
        foreach (var player in players)
        {
            player.actions.ForEach(action => action.Execute());
            player.actions.Clear();
        }
        // Unowned planets neither grow nor refresh their cap. The countdown only moves while below
        // the cap, so a full planet resumes where it stopped; at zero one unit is added and the
        // countdown restarts at its level's value.
        foreach (var planet in planets.Where(p => p.owner != null))
        {
            planet.maxUnits = Constants.MAX_CAPACITY_BY_LEVEL[planet.level];
            if (planet.units < planet.maxUnits && --planet.getsUnitInTurns <= 0)
            {
                planet.units++;
                planet.getsUnitInTurns = Constants.PRODUCTION_PER_TURN_BY_LEVEL[planet.level];
            }
        }
        // A copy, since Travel removes arrived groups; groups sent by this turn's actions already
        // move in this turn.
        foreach (var unit in travellingUnits.ToList())
        {
            Travel(unit);
        }
        bool player1Alive = IsAlive(player1), player2Alive = IsAlive(player2);
        if (!player1Alive || !player2Alive)
        {
            // Both sides are checked after all moves, so if both are gone the winner is None.
            var winner = player1Alive ? PlayerNumber.Player1 : player2Alive ? PlayerNumber.Player2 : PlayerNumber.None;
            gameOver = true;
            Debug.Log("Winner: " + winner);
            Time.timeScale = 0;
            onGameEndHooks.ForEach(hook => hook(winner));
        }
    }

    /// <summary>Moves the units; on arrival they join their owner's planet or fight for it.</summary>
    void Travel(TravellingUnitScript unit)
    {
        var travelling = unit.travellingObject;
        var target = travelling.target;
        travelling.position = Vector2.MoveTowards(travelling.position, target.position, Constants.TRAVEL_SPEED);
        if (!travelling.position.Equals(target.position))
        {
            return;
        }
        if (ReferenceEquals(target.owner, travelling.owner))
        {
            target.units += travelling.amount;
        }
        else
        {
            // Example: 8 units arriving at a planet of 5 leave -3, so the planet changes hands
            // with 3 units; exactly 5 leave 0 and the defender keeps it.
            target.units -= travelling.amount;
            if (target.units < 0)
            {
                target.units = -target.units;
                target.owner = travelling.owner;
                Global.triggerPlanetTaken(target);
            }
        }
        travellingUnits.Remove(unit);
        Destroy(unit.gameObject);
    }

    bool IsAlive(Player player) =>
        planets.Any(p => p.owner == player) || travellingUnits.Any(u => u.travellingObject.owner == player);

    public void sendUnits(Planet origin, Planet target, int amount)
    {
        var unit = new GameObject("TravellingUnit").AddComponent<TravellingUnitScript>();
        unit.travellingObject = new TravellingUnitObject
        {
            position = origin.position, origin = origin, target = target, amount = amount, owner = origin.owner,
        };
        travellingUnits.Add(unit);
    }
}
