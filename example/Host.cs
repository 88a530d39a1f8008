/*
 * Builds each scene in code and drives the game from text commands. Start registers one builder
 * per scene name in Engine.scenes, loads the named scene and runs a first frame. Command finds the
 * named object among the active ones, clicks, hovers or sets it, and runs one frame with the
 * matching input; "frames" runs several with none. Show prints what each active control, the
 * music, each planet and each travelling unit holds. Builders fill private fields by reflection
 * while Engine.Load is still building, so the values are in place before any Awake runs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part for the game: the scenes, built in code as the scene files would hold them,
/// and the commands that give each frame its input and show what is on screen.
/// </summary>
public static class Host
{
    public static void Start(string scene)
    {
        Engine.scenes["Menu"] = Menu;
        // Planet 3 starts unowned with 5 units and Player2's planet 4 with 10; only the third
        // tutorial differs, giving planet 3 to Player2 and 50 units to both planets.
        Engine.scenes["Scenes/BattleArena"] = () => Arena(InitialOwner.NotOwned, 5, 10);
        Engine.scenes["TutorialArena1"] = () => Tutorial<TutorialScript1>(InitialOwner.NotOwned, 5, 10);
        Engine.scenes["TutorialArena2"] = () => Tutorial<TutorialScript2>(InitialOwner.NotOwned, 5, 10);
        Engine.scenes["TutorialArena3"] = () => Tutorial<TutorialScript3>(InitialOwner.Player2, 50, 50);
        Engine.scenes["TutorialArena4"] = () => Tutorial<TutorialScript4>(InitialOwner.NotOwned, 5, 10);
        Engine.Load(scene);
        // The first frame sends Start to every component, so the scene is set up before the first
        // command arrives.
        Engine.Frame();
    }

    /// <summary>Runs one command: each runs one frame with its input, but frames runs N and show none.</summary>
    public static void Command(string line)
    {
        // At most three parts, so a value keeps its spaces: "set LocalBot1 my bot" gives set,
        // LocalBot1 and "my bot".
        var words = line.Trim().Split(' ', 3);
        switch (words[0])
        {
            case "frames":
                // A count of zero or less runs no frame; a missing or non-numeric count throws,
                // and the loop in Program.cs prints the message.
                for (var i = int.Parse(words[1]); i > 0; i--) { Engine.Frame(); }
                return;
            // Only "key space" is a key; another key name such as "key x" falls through to the
            // object lookup below.
            case "key" when words.Length == 2 && words[1] == "space":
                Engine.Frame(spaceUp: true);
                return;
            case "show":
                Show();
                return;
        }
        // Find sees only objects active in their hierarchy, so a hidden control cannot be
        // addressed; a command without a name gets a null target.
        var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        if (words.Length > 1 && target == null)
        {
            Console.WriteLine("No active object named " + words[1]);
            return;
        }
        switch (words[0])
        {
            // Buttons and toggles are pressed directly, not through the pointer, then one frame
            // runs with the left button released; a Button wins when an object has both. Flipping
            // isOn fires the toggle's listeners.
            case "click" when target?.GetComponent<Button>() is Button button:
                button.onClick.Invoke();
                Engine.Frame(0);
                break;
            case "click" when target?.GetComponent<Toggle>() is Toggle toggle:
                toggle.isOn = !toggle.isOn;
                Engine.Frame(0);
                break;
            // Anything else, such as a planet, is clicked by pointing at it and releasing button
            // 0, or 1 for rightclick, in the same frame, so it gets OnMouseOver with the button
            // up. The pointer stays there afterwards; "click" with no name clears it.
            case "click":
            case "rightclick":
                Engine.pointer = target;
                Engine.Frame(words[0] == "click" ? 0 : 1);
                break;
            case "hover":
                Engine.pointer = target;
                Engine.Frame();
                break;
            // The value goes to an input field, else a dropdown index, else a slider, which reads
            // a dot decimal such as 0.5 in any locale; a target with none of these throws, and
            // "set" without a value falls to the default case.
            case "set" when words.Length == 3:
                if (target.GetComponent<TMP_InputField>() is TMP_InputField field) { field.text = words[2]; }
                else if (target.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) { dropdown.value = int.Parse(words[2]); }
                else { target.GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture); }
                Engine.Frame();
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    static void Show()
    {
        var planetNames = UnityEngine.Object.FindObjectsByType<PlanetScript>(FindObjectsSortMode.None).ToDictionary(p => p.planet, p => p.name);
        foreach (var component in UnityEngine.Object.FindObjectsByType<Component>(FindObjectsSortMode.None))
        {
            // The first matching type decides the line and other components are skipped. Only
            // active objects are listed, so a planet's upgrade arrow shows as a Button only while
            // it is visible.
            var shown = component switch
            {
                TMP_Text text => text.text,
                TMP_InputField field => field.text,
                Toggle toggle => toggle.isOn ? "on" : "off",
                TMP_Dropdown dropdown => $"{dropdown.value} of [{string.Join(", ", dropdown.options.Select(o => o.text))}]",
                Button => "shown",
                Slider slider => slider.value.ToString(CultureInfo.InvariantCulture),
                AudioSource music => "volume " + music.volume.ToString(CultureInfo.InvariantCulture),
                PlanetScript planet => $"owner {planet.planet.owner?.PlayerNum.ToString() ?? "none"}, units {planet.planet.units}, level {planet.planet.level}",
                TravellingUnitScript unit => $"{unit.travellingObject.amount} units of {unit.travellingObject.owner.PlayerNum} from "
                    + $"{planetNames[unit.travellingObject.origin]} to {planetNames[unit.travellingObject.target]} at {unit.travellingObject.position}",
                _ => null,
            };
            if (shown != null) { Console.WriteLine(component.name + ": " + shown); }
        }
    }

    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.SetParent(parent?.transform);
        return gameObject;
    }

    static T Add<T>(string name, GameObject parent = null, string tag = "Untagged") where T : Component, new() =>
        Make(name, parent, tag).AddComponent<T>();

    /// <summary>Sets a serialized field, as loading a scene file does.</summary>
    static void Serialize(Component component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    static void Menu()
    {
        var canvas = Make("Canvas");
        var start = Add<StartMatch>("Start", canvas);
        Serialize(start, "player1", BotPanel(canvas, "1", true));
        Serialize(start, "player2", BotPanel(canvas, "2", false));
        start.gameObject.AddComponent<Button>().onClick.AddListener(start.OnClick);
        var visitSite = Add<VisitSiteScript>("VisitSite", canvas);
        visitSite.gameObject.AddComponent<Button>().onClick.AddListener(visitSite.VisitSite);
        Volume();
    }

    static BotSelection BotPanel(GameObject canvas, string side, bool defaultIsPlayer)
    {
        // The side number is in every object name because both panels use the same tags and Find
        // returns the first match.
        var selection = Add<BotSelection>("Player" + side, canvas);
        var panel = selection.gameObject;
        Serialize(selection, "defaultIsPlayer", defaultIsPlayer);
        Add<Toggle>("IsPlayer" + side, panel, "IsPlayer").onValueChanged.AddListener(selection.onChangedIsPlayer);
        Add<TMP_InputField>("LocalBot" + side, panel, "LocalBot");
        Add<Toggle>("UseOnlineBot" + side, panel, "UseOnlineBot").onValueChanged.AddListener(selection.OnBattleAgainstOnlineBotChanged);
        Add<TMP_Dropdown>("SelectOnlineBot" + side, panel, "SelectOnlineBot").onValueChanged.AddListener(selection.OnOnlineBotChanged);
        var info = Make("BotInfo" + side, panel);
        Add<TMP_Text>("BotName" + side, info, "BotName");
        Add<TMP_Text>("BotElo" + side, info, "BotElo");
        Add<TMP_Text>("BotDescription" + side, info, "BotDescription");
        return selection;
    }

    /// <summary>In every scene: the volume slider and the music.</summary>
    static void Volume()
    {
        var volume = Add<VolumeSetting>("Volume");
        Add<Slider>("VolumeSlider", volume.gameObject).onValueChanged.AddListener(volume.onValueChanged);
        Add<AudioSource>("Music");
    }

    static void Arena(InitialOwner planet3Owner, int planet3Units, int planet4Units)
    {
        var game = Add<MakeTurn>("GameController", null, "GameController");
        Serialize(game, "logText", Add<TMP_Text>("Log", game.gameObject));
        // Planets 1 and 2 belong to Player1 on the left, planet 3 sits in the middle and planet 4
        // belongs to Player2 on the right.
        Planet("1", -4, 2, InitialOwner.Player1, 10);
        Planet("2", -4, -2, InitialOwner.Player1, 5);
        Planet("3", 0, 0, planet3Owner, planet3Units);
        Planet("4", 4, 0, InitialOwner.Player2, planet4Units);
        Volume();
    }

    static void Planet(string number, float x, float y, InitialOwner owner, int units)
    {
        var planet = Add<PlanetScript>("Planet" + number);
        planet.transform.position = new Vector3(x, y, 0);
        planet.InitialOwner = owner;
        Serialize(planet, "startingUnits", units);
        // The units text is the planet's first child, which PlanetScript.Awake picks up with
        // GetComponentInChildren.
        Add<TMP_Text>("Units" + number, planet.gameObject);
        var arrow = Make("Arrow" + number, planet.gameObject);
        // The arrow starts hidden, so "click Arrow1" only works after hovering a planet of the
        // person has shown it.
        arrow.SetActive(false);
        arrow.AddComponent<Button>().onClick.AddListener(planet.Upgrade);
        Serialize(planet, "upgradeArrow", arrow);
    }

    static void Tutorial<T>(InitialOwner planet3Owner, int planet3Units, int planet4Units) where T : Component, new()
    {
        Arena(planet3Owner, planet3Units, planet4Units);
        var tutorial = Add<T>("Tutorial");
        Add<TMP_Text>("TutorialText", tutorial.gameObject);
    }
}
