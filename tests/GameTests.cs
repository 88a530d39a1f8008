/*
 * Drives the game through a scripted host: each test starts a scene by name, feeds text commands
 * (clicks, sets, hovers, keys, frame counts) and then checks planets, UI text and global hooks.
 * The engine and Global are static and shared, so the constructor resets them before every test
 * and the tests run one at a time. Most matches are started from the menu with local Lua bots.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DefaultNamespace;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Idle bot: its turn function does nothing.
    /// </summary>
    const string Idle = "function turn() end";
    /// <summary>
    /// From each own planet holding at least 5 units, sends all of them to the first planet in list
    /// order that the bot does not own.
    /// </summary>
    const string Attacker = "function turn() local p = get_planets() for i = 1, #p do if p[i].Owner == bot and p[i].Units >= 5 then "
        + "for j = 1, #p do if p[j].Owner ~= bot then send_units(p[i], p[j], p[i].Units) break end end end end end";

    public GameTests()
    {
        // Nothing listens there: the menu's request fails at once.
        Global.siteURL = "http://127.0.0.1:9";
        // A test that ends a game leaves timeScale at 0, and hooks or values added in one test
        // would otherwise fire in the next.
        Global.values.Clear();
        Global.onPlanetTakenHook.Clear();
        Global.volume = null;
        Global.paused = false;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Each string is one host command, run in order.
    /// </summary>
    static void Run(params string[] lines) => Array.ForEach(lines, Host.Command);
    /// <summary>
    /// Planets are found by their object name, so n runs from 1 to 4.
    /// </summary>
    static Planet Planet(int number) => GameObject.Find("Planet" + number).GetComponent<PlanetScript>().planet;
    static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;
    /// <summary>
    /// Looked up on every access, so it follows the current scene.
    /// </summary>
    static MakeTurn Game => UnityEngine.Object.FindFirstObjectByType<MakeTurn>();

    static void StartBotMatch(string bot1, string bot2)
    {
        Host.Start("Menu");
        // Both seats get the given local Lua sources, and one frame runs before the test inspects
        // the arena.
        Run("click IsPlayer1", "click UseOnlineBot1", "click UseOnlineBot2", "set LocalBot1 " + bot1, "set LocalBot2 " + bot2, "click Start", "frames 1");
    }

    [Fact]
    public void BotMatchFromTheMenuEndsWithAWinnerAndTheHooksCalledOnce()
    {
        StartBotMatch(Attacker, Attacker);
        var winners = new List<PlayerNumber>();
        // The hook is added after the start, so winners gets one entry per call.
        Game.onGameEndHooks.Add(winners.Add);
        Run("frames 20000");
        var winner = Assert.Single(winners);
        // A Player1 winner makes player2 the loser.
        var loser = winner == PlayerNumber.Player1 ? Game.player2 : Game.player1;
        // The loser must own none of the four planets.
        Assert.DoesNotContain(Enumerable.Range(1, 4), n => Planet(n).owner == loser);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void LuaFunctionsReachTheGame()
    {
        // Turn 1 sends 3 units from planet 1 to planet 4 and upgrades planet 2. Turn 2 logs the
        // number of travelling groups, the first group's amount, planet 1's units, planet 2's
        // level and two ownership checks.
        StartBotMatch("n = 0 function turn() n = n + 1 local p = get_planets() if n == 1 then send_units(p[1], p[4], 3) upgrade(p[2]) "
            + "elseif n == 2 then local u = get_travelling_units() log(#u .. ' ' .. u[1].Amount .. ' ' .. p[1].Units .. ' ' .. p[2].Level .. ' ' "
            + ".. tostring(p[4].Owner == opponent) .. ' ' .. tostring(u[1].Owner == bot)) end end", Idle);
        Run("frames 9");
        Assert.Equal("1 3 7 1 true true", Text("Log"));
        // The upgrade used up all of planet 2's units.
        Assert.Equal(0, Planet(2).units);
    }

    [Fact]
    public void ActionsRefuseWhatTheRulesForbid()
    {
        var author = new PhysicalPlayer(PlayerNumber.Player1);
        var own = new Planet { owner = author, units = 4 };
        var enemy = new Planet { owner = new PhysicalPlayer(PlayerNumber.Player2), units = 9 };
        var top = new Planet { owner = author, units = 50, level = 4 };
        var free = new Planet { units = 9 };
        // An accepted send would reach the controller, which is null here.
        new SendUnitAction(enemy, own, null, 1, author).Execute();
        // 5 is more than the 4 units on the source.
        new SendUnitAction(own, enemy, null, 5, author).Execute();
        new SendUnitAction(own, enemy, null, 0, author).Execute();
        new UpgradeAction(enemy, author).Execute();
        // A planet at level 4 stays there even with 50 units.
        new UpgradeAction(top, author).Execute();
        // With only 4 units, own's upgrade is refused.
        new UpgradeAction(own, author).Execute();
        new UpgradeAction(free, author).Execute();
        // A null planet must be ignored without throwing.
        new UpgradeAction(null, author).Execute();
        // Every planet keeps its units and level.
        Assert.Equal((4, 0, 9, 0, 50, 4, 9, 0), (own.units, own.level, enemy.units, enemy.level, top.units, top.level, free.units, free.level));
    }

    [Fact]
    public void ProductionStopsAtTheCap()
    {
        StartBotMatch(Idle, Idle);
        Run("frames 66");
        // After 66 frames planets 1 and 4 are at 10 and planet 2 at 6.
        Assert.Equal((10, 6, 5, 10), (Planet(1).units, Planet(2).units, Planet(3).units, Planet(4).units));
        Run("frames 2000");
        // Planet 2 also stops at 10, and planet 3 stays at 5 throughout.
        Assert.Equal((10, 10, 5, 10), (Planet(1).units, Planet(2).units, Planet(3).units, Planet(4).units));
    }

    [Fact]
    public void APlanetChangesHandsAndTheHookHearsOfIt()
    {
        var taken = new List<Planet>();
        Global.onPlanetTakenHook.Add(taken.Add);
        // The flag limits the bot to one send of 8 units from planet 4 to planet 3.
        StartBotMatch(Idle, "sent = false function turn() if not sent then sent = true local p = get_planets() send_units(p[4], p[3], 8) end end");
        Run("frames 300");
        // 8 arriving against 5 defenders leaves 3 under player2.
        Assert.Equal((Game.player2, 3), (Planet(3).owner, Planet(3).units));
        Assert.Equal(new[] { Planet(3) }, taken);
        // Arrival removes the group from the travelling list.
        Assert.Empty(Game.travellingUnits);
    }

    [Fact]
    public void OnlineBotsAreListedShownAndPlayed()
    {
        // The finally block stops the server even when an assertion fails.
        var server = BotsServer.Start(5097);
        try
        {
            Global.siteURL = "http://127.0.0.1:5097";
            Host.Start("Menu");
            Run("frames 1");
            // The dropdown lists the bots in the order the server sends them.
            Assert.Equal(new[] { "Rusher", "Builder", "Hermit" }, GameObject.Find("SelectOnlineBot2").GetComponent<TMP_Dropdown>().options.Select(o => o.text));
            Assert.Equal(("Name:Rusher", "Elo:1200"), (Text("BotName2"), Text("BotElo2")));
            // Index 2 is the third entry, Hermit.
            Run("set SelectOnlineBot2 2");
            Assert.Equal(("Name:Hermit", "Elo:1100"), (Text("BotName2"), Text("BotElo2")));
            Assert.StartsWith("Description:Leaves free planets alone", Text("BotDescription2"));
            Run("click IsPlayer1", "click UseOnlineBot1", "set LocalBot1 " + Attacker, "click Start", "frames 400");
            Assert.Equal("bot-hermit", Global.bot2._id);
            // The log text comes from the served bot's code.
            Assert.Equal("Hermit strikes", Text("Log"));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void VolumeIsKeptAcrossScenesAndVisitSiteOpensTheSite()
    {
        var output = new StringWriter();
        var console = Console.Out;
        // Console output is captured to read the OpenURL line, then restored before any assert.
        Console.SetOut(output);
        Host.Start("Menu");
        Run("set VolumeSlider 0.3", "click VisitSite");
        Console.SetOut(console);
        Assert.Contains("OpenURL: https://bot-arena.example/", output.ToString());
        Assert.Equal(0.3f, UnityEngine.Object.FindFirstObjectByType<AudioSource>().volume);
        Run("click IsPlayer1", "click UseOnlineBot1", "click UseOnlineBot2", "set LocalBot1 " + Idle, "set LocalBot2 " + Idle, "click Start", "frames 1");
        Assert.NotNull(Game);
        // After the scene change, the slider and the audio source both still read 0.3.
        Assert.Equal(0.3f, GameObject.Find("VolumeSlider").GetComponent<Slider>().value);
        Assert.Equal(0.3f, UnityEngine.Object.FindFirstObjectByType<AudioSource>().volume);
    }

    [Fact]
    public void APersonUpgradesSelectsSendsAndGathers()
    {
        Host.Start("Menu");
        // IsPlayer1 is left unclicked, so clicks come from a person.
        Run("click UseOnlineBot2", "set LocalBot2 " + Idle, "click Start", "frames 1");
        // Clicking planet 4 with nothing selected sends nothing.
        Run("click Planet4", "frames 3");
        Assert.Empty(Game.travellingUnits);

        Run("hover Planet1");
        Assert.NotNull(GameObject.Find("Arrow1"));
        // The upgrade leaves planet 1 at level 1 with 5 units.
        Run("click Arrow1", "frames 3");
        Assert.Equal((1, 5), (Planet(1).level, Planet(1).units));
        Run("hover");
        Assert.Null(GameObject.Find("Arrow1"));

        // Selecting planet 1 and then planet 4 sends all 5 units and empties planet 1.
        Run("click Planet1", "click Planet4", "frames 3");
        var unit = Assert.Single(Game.travellingUnits).travellingObject;
        Assert.Equal((5, Planet(4), 0), (unit.amount, unit.target, Planet(1).units));
        Run("frames 510");
        Assert.Equal((Game.player2, 5), (Planet(4).owner, Planet(4).units));

        var gathered = Planet(1).units + Planet(2).units;
        Run("key space", "rightclick Planet2", "frames 300");
        // Planet 2 ends with at least the combined units of planets 1 and 2.
        Assert.True(Planet(2).units >= gathered);
        Assert.Empty(Game.travellingUnits);
    }

    [Fact]
    public void TutorialTextsAdvanceThePauseHoldsAndTheEndLoadsTheNextArena()
    {
        Host.Start("TutorialArena1");
        Assert.Equal("Hello!", Text("TutorialText"));
        // Each click moves to the next tutorial text.
        Run("click");
        Assert.StartsWith("As you might have heard", Text("TutorialText"));
        Run("key space", "click", "click", "click", "frames 300");
        Assert.StartsWith("First of all", Text("TutorialText"));
        // After the space key and 300 frames, planet 2 still has 5 units.
        Assert.Equal(5, Planet(2).units);
        Run("click Planet1", "click Planet2", "click Planet4", "frames 600");
        Assert.NotNull(UnityEngine.Object.FindFirstObjectByType<TutorialScript2>());
        // After the next arena loads, time runs at full speed and the game is unpaused.
        Assert.Equal((1f, false), (Time.timeScale, Global.paused));
    }
}
