/*
 * Runs the second tutorial scene. As in the first, player two gets an empty turn function and game
 * end loads TutorialArena3. Here Start leaves the game unpaused, so the player can select, send
 * and upgrade while the lines advance.
 */
using UnityEngine;
using TMPro;
using DefaultNamespace;
using UnityEngine.SceneManagement;

public class TutorialScript2 : MonoBehaviour
{
    private TMP_Text tutorialText;
    private string[] texts =
    {
        "Ok, now you know the basics!",
        "Before we send you out into the world, you need to know a bit more:",
        "First, try pressing space.",
        "See? You select all planets! Now with all these planets selected right click on your planet.",
        "This sends all units to it.",

        "Hover on this planet and click the red arrow to upgrade it.",
        "This increases its production as well as it´s maximum capacity.",
        "Precise info about that can be found below me.",
        "Now destroy the enemy planet!",
    };
    
    private int tutorialIndex = 0;

    public void Awake()
    {
        Global.values["Player1Physical"] = "yes";
        Global.values["Player2Physical"] = "no";

        string code = @"
        function turn()
        end
        ";

        Global.values["Player2Code"] = code;
        
        GameObject.FindGameObjectWithTag("GameController").GetComponent<MakeTurn>().onGameEndHooks.Add((PlayerNumber winner) =>
        {
            SceneManager.LoadScene("TutorialArena3");
            Time.timeScale = 1;
        });
    }
    
    
    void Start()
    {
        Global.paused = false;
        tutorialText = GetComponentInChildren<TMP_Text>();
        // This placeholder is replaced by texts[0] in the first Update, since Update runs after
        // Start in the same frame.
        tutorialText.text =  "Hello!";
    }

    void Update()
    {
        // Pressing space as the text instructs also advances to the next line, because space is an
        // advance key.
        if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Space))
        {
            tutorialIndex++;
        }

        if (tutorialIndex >= texts.Length)
        {
            return;
        }

        tutorialText.text = texts[tutorialIndex];
    }

    
}
