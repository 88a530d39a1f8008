/*
 * Copies both BotSelection panels into Global and loads the BattleArena scene. Each side is stored
 * as "yes" or "no" for human, plus bot code for a bot side. A bot's code comes from the typed
 * local text or from the selected online bot.
 */
using DefaultNamespace;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartMatch : MonoBehaviour
{
    [SerializeField] private BotSelection player1;
    [SerializeField] private BotSelection player2;

    public void OnClick()
    {
        // Two human players is refused: no values are written and no scene is loaded.
        if (player1.isPlayer.isOn && player2.isPlayer.isOn)
        {
            return;
        }
        
        Global.values["Player1Physical"] = player1.isPlayer.isOn ? "yes" : "no";
        Global.values["Player2Physical"] = player2.isPlayer.isOn ? "yes" : "no";
        
        if (!player1.isPlayer.isOn)
        {
            if (!player1.useOnlineBot.isOn)
            {
                Global.values["Player1Code"] = player1.localBot.text;
            }
            else
            {
                // Only online bots also store the full BotObj in Global.bot1 or Global.bot2. Local
                // bots set just the code string.
                Global.values["Player1Code"] = player1.getCurrentlySelectedBot().code;
                Global.bot1 = player1.getCurrentlySelectedBot();
            }
        }

        if (!player2.isPlayer.isOn)
        {
            if (!player2.useOnlineBot.isOn)
            {
                Global.values["Player2Code"] = player2.localBot.text;
            }
            else
            {
                Global.values["Player2Code"] = player2.getCurrentlySelectedBot().code;
                Global.bot2 = player2.getCurrentlySelectedBot();
            }
        }
        
        SceneManager.LoadScene("Scenes/BattleArena");
    }
}
