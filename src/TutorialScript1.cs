/*
 * Runs the first tutorial scene. Awake makes player one human and player two a bot whose Lua-style
 * turn function does nothing, then hooks game end to load the next tutorial scene. Start pauses
 * the game and shows the first line. Each mouse or space release advances one line, and play
 * resumes at line six.
 */
using UnityEngine;
using TMPro;
using DefaultNamespace;
using UnityEngine.SceneManagement;

public class TutorialScript1 : MonoBehaviour
{
    private TMP_Text tutorialText;
    private string[] texts =
    {
        "Hello!",
        "As you might have heard, the Infinitrons -the most advanced AI warriors in the galaxy- are about to destroy the whole world...",
        "Not very pleasant, isn´t it?",
        "You, my friend were chosen from the millions of allied generals, to defeat the Infinitrons once and for all",
        "Welcome to your training!",
        
        "First of all, lets learn the basics: The red planet belongs to you, the blue is an enemy.",
        "Every planet has units - the number below it.",
        "A planet generates new units continuously.",
        "Select your planet by clicking on it.",
        "Now click on your target to send units.",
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
        
        // Any result, whatever the winner, loads TutorialArena2. timeScale is reset to 1 so the
        // next scene runs at normal speed.
        GameObject.FindGameObjectWithTag("GameController").GetComponent<MakeTurn>().onGameEndHooks.Add((PlayerNumber winner) =>
        {
            SceneManager.LoadScene("TutorialArena2");
            Time.timeScale = 1;
        });
    }
    
    void Start()
    {
        Global.paused = true;
        tutorialText = GetComponentInChildren<TMP_Text>();
        tutorialText.text =  "Hello!";
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Space))
        {
            tutorialIndex++;
        }

        // Unpausing at index 6 starts the match only after the story part and the first lesson
        // text have been read.
        if (tutorialIndex == 6)
        {
            Global.paused = false;
        }

        // Once clicks pass the end, the index keeps growing but the last line stays shown.
        if (tutorialIndex >= texts.Length)
        {
            return;
        }

        tutorialText.text = texts[tutorialIndex];
    }

    
}
