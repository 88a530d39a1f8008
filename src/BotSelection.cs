/*
 * Sets up one side's player-or-bot panel: Start looks up the panel's controls by tag, starts a web
 * request for the bot list and sets the initial toggle state. When the request succeeds, the
 * returned bots fill the dropdown and the Name, Elo and Description labels. The Unity event
 * handlers show or hide controls through RebuildLayout. StartMatch reads the public controls and
 * getCurrentlySelectedBot when a match begins.
 */
using System.Collections;
using System.Collections.Generic;
using DefaultNamespace.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BotSelection : MonoBehaviour
{
    /// <summary>
    /// When true, Start hides the bot controls. Otherwise it sets isPlayer off and useOnlineBot on.
    /// </summary>
    [SerializeField] private bool defaultIsPlayer = false;
    /// <summary>
    /// These public controls are filled by Start and read directly by StartMatch.OnClick.
    /// </summary>
    [System.NonSerialized] public Toggle isPlayer;
    [System.NonSerialized] public TMP_InputField localBot;
    [System.NonSerialized] public Toggle useOnlineBot;
    [System.NonSerialized] public TMP_Dropdown botDropdown;
    private TMP_Text botName;
    private TMP_Text botElo;
    private TMP_Text botDescription;
    /// <summary>
    /// Stays null until a bot list has been fetched and deserialized; OnOnlineBotChanged checks for
    /// this.
    /// </summary>
    private BotList bots;
    
    
    /// <summary>
    /// Returns the first component of type T whose GameObject has the given tag, in
    /// GetComponentsInChildren order, or null if none matches. The search includes the parent
    /// itself, and this overload skips inactive objects.
    /// </summary>
    public T FindChildComponentByTag<T>(GameObject parent, string tag) where T : Component
    {
        var candidates = parent.GetComponentsInChildren<T>();
        foreach (var candidate in candidates)
        {
            if (candidate.gameObject.CompareTag(tag))
            {
                return candidate;
            }
        }
        return default(T);
    }
    
    // Start is called before the first frame update
    public void Start()
    {
        // The lookups must run before the coroutine starts. It runs up to its first yield at once,
        // and its callback writes to botDropdown and the labels.
        isPlayer = FindChildComponentByTag<Toggle>(gameObject, "IsPlayer");
        localBot = FindChildComponentByTag<TMP_InputField>(gameObject, "LocalBot");
        useOnlineBot = FindChildComponentByTag<Toggle>(gameObject, "UseOnlineBot");
        botDropdown = FindChildComponentByTag<TMP_Dropdown>(gameObject, "SelectOnlineBot");
        botElo = FindChildComponentByTag<TMP_Text>(gameObject, "BotElo");
        botName = FindChildComponentByTag<TMP_Text>(gameObject, "BotName");
        botDescription = FindChildComponentByTag<TMP_Text>(gameObject, "BotDescription");
        StartCoroutine(GetBotsAndUpdateUI());
        if (defaultIsPlayer)
        {
            useOnlineBot.gameObject.SetActive(false);
            botDescription.transform.parent.gameObject.SetActive(false);
            localBot.gameObject.SetActive(false);
            botDropdown.gameObject.SetActive(false);
        }
        else
        {
            isPlayer.isOn = false;
            useOnlineBot.isOn = true;
        }
    }
    
    public void onChangedIsPlayer()
    {
        RebuildLayout();
    }

    /// <summary>
    /// Calls callback only on a successful request, passing the response wrapped as {"bots":
    /// &lt;response&gt;}. On failure it logs an empty line and stops, so bots keeps its previous
    /// value.
    /// </summary>
    IEnumerator GetBots(System.Action<string> callback)
    {
        string text = "";
        var url = DefaultNamespace.Global.siteURL + "/api/getAllBots";
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            // Wait for the request to complete
            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.Success)
            {
                text = www.downloadHandler.text;
            }
            else
            {
                text = null;
            }
        }
        Debug.Log(text);
        if (text == null) { yield break; }
        
        // Nesting the raw response under a bots key lets JsonUtility map it onto BotList's bots
        // field.
        callback(
            @"{""bots"":" + text + @"}"
        );
    }
    
    
    private BotList DeserializeBots(string json)
    {
        return JsonUtility.FromJson<BotList>(json);
    }
    
    IEnumerator GetBotsAndUpdateUI()
    {
        // Fills the dropdown options in list order, so a dropdown index is also an index into
        // bots.bots.
        yield return GetBots(result =>
        {
            bots = DeserializeBots(result);
            
            var botNames = new List<string>();

            foreach (var bot in bots.bots)
            {
                botNames.Add(bot.name);
            }
            
            botDropdown.ClearOptions();
            botDropdown.AddOptions(botNames);
            
            LayoutRebuilder.ForceRebuildLayoutImmediate(botDropdown.GetComponent<RectTransform>());

            
            // With an empty list the labels keep their existing text.
            if (bots.bots.Count == 0) { return; }
            botElo.text = "Elo:" + bots.bots[0].elo.ToString();
            botName.text = "Name:" + bots.bots[0].name;
            botDescription.text = "Description:" + bots.bots[0].description;
        });
    }

    public void OnOnlineBotChanged()
    {
        if (bots == null)
        {
            return;
        }
        
        // The index matches because the options were added in the same order as bots.bots; for
        // example, value 2 selects the third bot.
        var bot = bots.bots[botDropdown.value];

        botName.text = "Name:" + bot.name;
        botElo.text = "Elo:" + bot.elo.ToString();
        botDescription.text = "Description:" + bot.description;
    }

    public void OnBattleAgainstOnlineBotChanged()
    {
        RebuildLayout();
    }

    /// <summary>
    /// A human player hides every bot control. Otherwise everything is shown first, then
    /// useOnlineBot decides which source stays visible: the dropdown and bot info panel, or the
    /// local text field.
    /// </summary>
    void RebuildLayout()
    {
        if (isPlayer.isOn)
        {
            useOnlineBot.gameObject.SetActive(false);
            localBot.gameObject.SetActive(false);
            botDropdown.gameObject.SetActive(false);
            botDescription.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            useOnlineBot.gameObject.SetActive(true);
            localBot.gameObject.SetActive(true);
            botDropdown.gameObject.SetActive(true);
            botDescription.transform.parent.gameObject.SetActive(true);
            
            if (useOnlineBot.isOn)
            {
                localBot.gameObject.SetActive(false);
                botName.transform.parent.gameObject.SetActive(true);
                botDropdown.gameObject.SetActive(true);
            }
            else
            {
                botDropdown.gameObject.SetActive(false);
                localBot.gameObject.SetActive(true);
                botName.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Uses the same index mapping as OnOnlineBotChanged and needs bots to be loaded.
    /// </summary>
    public DefaultNamespace.UI.BotObj getCurrentlySelectedBot()
    {
        return bots.bots[botDropdown.value];
    }
}
