/*
 * Runs a Lua bot through MoonSharp as one of the two players. The constructor registers game types
 * and delegate converters with MoonSharp. Each Execute call rebinds the Lua globals, runs the
 * script body only on the first call, then calls the script's global turn function. The Lua-facing
 * upgrade, send_units and log functions never change the game directly: they append GameAction
 * objects to the inherited actions list, and those actions check their own preconditions when
 * executed.
 */
using System.Linq;
using DefaultNamespace.TravellingUnit;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Loaders;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DefaultNamespace
{
    public class BotPlayer : Player
    {
        MoonSharp.Interpreter.Script luaScript;
        private Planet[] _planets;
        MakeTurn gameController;
        private string script;
        private bool doneScript;
        private TMP_Text logText;
        /// <summary>
        /// Sets a converter on the process-wide MoonSharp options. Any script that hands over a Lua
        /// function where a Func&lt;T&gt; is expected gets a delegate that calls that function with
        /// no arguments and converts its result to T.
        /// </summary>
        public static void RegisterSimpleFunc<T>()
        {
            Script.GlobalOptions.CustomConverters.SetScriptToClrCustomConversion(
                DataType.Function,
                typeof(System.Func<T>),
                v => { var function = v.Function; return new System.Func<T>(() => function.Call().ToObject<T>()); });
        }
        
        public BotPlayer(Planet[] planets, MakeTurn gameController, string code, PlayerNumber number, TMP_Text logger) : base(number)
        {
            script = code;
            humanReadableName = "Bot";
            luaScript = new MoonSharp.Interpreter.Script();
            _planets = planets;
            this.gameController = gameController;
            // Registering these types lets their instances pass to Lua as userdata; with default
            // access Lua sees their public members, such as Planet's read-only properties.
            UserData.RegisterType<Planet>(InteropAccessMode.Default);
            UserData.RegisterType<Constants>(InteropAccessMode.Default);
            UserData.RegisterType<Player>(InteropAccessMode.Default);
            UserData.RegisterType<BotPlayer>(InteropAccessMode.Default);
            UserData.RegisterType<PhysicalPlayer>(InteropAccessMode.Default);
            UserData.RegisterType<TravellingUnitObject>(InteropAccessMode.Default);
            UserData.RegisterType<PlanetScript>(InteropAccessMode.Default);
            UserData.RegisterType<TMP_Text>(InteropAccessMode.Default);
            RegisterSimpleFunc<Vector3>();
            RegisterSimpleFunc<Vector2>();
            RegisterSimpleFunc<bool>();
            RegisterSimpleFunc<float>();
            RegisterSimpleFunc<System.Collections.Generic.List<Vector3>>();
            RegisterSimpleFunc<string>();
            RegisterSimpleFunc<System.Collections.Generic.List<string>>();
            RegisterSimpleFunc<TMP_Text>();
            logText = logger;
        }
        internal override void Execute()
        {
            // Globals are rebound on every turn, so a script that overwrote one of them gets the
            // original back before its next turn.
            DefineGlobals();
            // The script text runs only once, so its top-level code and function definitions are
            // not repeated; later turns reuse the same Lua state.
            if (!doneScript)
            {
                doneScript = true;
                luaScript.DoString(script);
            }
            DynValue func = luaScript.Globals.Get("turn");
            luaScript.Call(func);
        }
        
        void DefineGlobals()
        {
            luaScript.Globals["get_planets"] = ((System.Func<Planet[]>)getPlanets);
            luaScript.Globals["get_travelling_units"] = ((System.Func<TravellingUnitObject[]>)getTravellingObjects);
            luaScript.Globals["upgrade"] = ((System.Action<Planet>)upgrade);
            luaScript.Globals["send_units"] = ((System.Action<Planet, Planet, int>)sendUnits);
            luaScript.Globals["bot"] = UserData.Create(this);
            // Player1 gets player2 as its opponent; any other number, including None, gets
            // player1.
            luaScript.Globals["opponent"] = UserData.Create(playerNum == PlayerNumber.Player1 ? gameController.player2: gameController.player1);
            luaScript.Globals["Constants"] = UserData.CreateStatic<Constants>();
            luaScript.Globals["log"] = ((System.Action<string>)log);
        }
        public Planet[] getPlanets()
        {
            return _planets;
        }

        public TravellingUnitObject[] getTravellingObjects()
        {
            // Builds a new array on each call, so Lua receives a snapshot of the units in transit
            // at that moment.
            return gameController.travellingUnits.Select(travelScript => travelScript.travellingObject).ToArray();
        }

        public void upgrade(Planet planet)
        {
            // The upgrade is only queued here; ownership and cost are checked when the action
            // executes.
            actions.Add(new UpgradeAction(planet, this));
        }

        public void sendUnits(Planet origin, Planet target, int amount)
        {
            actions.Add(new SendUnitAction(origin, target, gameController, amount, this));
        }

        public void log(string log)
        {
            actions.Add(new LogAction(logText, log));
        }
    }
}
