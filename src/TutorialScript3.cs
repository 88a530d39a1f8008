/*
 * Runs the third tutorial scene, where player two is a simple attacking bot. Awake stores the
 * bot's Lua-style script and hooks game end to load TutorialArena4. Start pauses the game until
 * the player has clicked through both lines.
 */
using UnityEngine;
using TMPro;
using DefaultNamespace;
using UnityEngine.SceneManagement;

public class TutorialScript3 : MonoBehaviour
{
    private TMP_Text tutorialText;
    private string[] texts =
    {
        "Oh no, I think the Infinitrons are coming!!",
        "But you already know everything I had to teach you... You can do it!",
    };
    
    private int tutorialIndex = 0;

    public void Awake()
    {
        Global.values["Player1Physical"] = "yes";
        Global.values["Player2Physical"] = "no";

        // Each turn the script sorts planets by Owner and stops if no enemy planet is left. Every
        // own planet holding more than 20 units then sends 10 to the first enemy planet in the
        // list. For example, a planet with 25 units sends 10, and one with exactly 20 sends none.
        // get_planets, opponent, bot, log and send_units come from the host that runs the script.
        string code = @"
        function getPlanetsBelongingTo(planets,owner)
            planetsCorrectlyBelonging = {}
            index = 1
            for i = 1, #planets do
                if(planets[i].Owner == owner ) then
                    planetsCorrectlyBelonging[index] = planets[i]
                    index = index+1
                end
            end
            return planetsCorrectlyBelonging
        end
        function turn()
            planets = get_planets()
            enemyPlanets = getPlanetsBelongingTo(planets,opponent)
            myPlanets = getPlanetsBelongingTo(planets,bot)
            if(#enemyPlanets == 0) then
                return
            end
            for i=1, #myPlanets do
                if(myPlanets[i].Units>20) then
                    log(""Invasion started"")
                    send_units(myPlanets[i],enemyPlanets[1],10)
                end
            end
        end
        ";

        Global.values["Player2Code"] = code;
        
        GameObject.FindGameObjectWithTag("GameController").GetComponent<MakeTurn>().onGameEndHooks.Add((PlayerNumber winner) =>
        {
            SceneManager.LoadScene("TutorialArena4");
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
            // With only two lines, a single click sets the index to 1 and unpauses.
            tutorialIndex++;
        }
        // Reaching the last index unpauses; the last text stays on screen while play goes on.
        if (tutorialIndex >= texts.Length-1)
        {
            Global.paused = false;
            tutorialText.text = texts[texts.Length-1];
            return;
        }
        tutorialText.text = texts[tutorialIndex];
    }

    
}
