/*
 * Runs the fourth tutorial scene. Awake makes player two a bot with an empty turn function, and
 * each mouse or space release advances the text. Unlike the earlier scenes, no game-end hook is
 * added. Start does not touch Global.paused, so the pause state is whatever it was when the scene
 * loaded.
 */
using UnityEngine;
using TMPro;
using DefaultNamespace;
using UnityEngine.SceneManagement;

public class TutorialScript4 : MonoBehaviour
{
        private TMP_Text tutorialText;
        private string[] texts =
        {
                "Okay that was pretty rough...",
                "If you cant defeat it...",
                "Embrace it... they say",
                "Create your own bot to defeat the Infinitrons and save the Galaxy!!! ",
                "Bots are written in Lua",
                "There are leaderboards, tournaments and more!",
                "If you are interested in developing your own bot, come check out our site(button)",
                "Otherwise, you can just enjoy the game playing against these bots.",
                "Now destroy this planet to proceed!",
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
        }

        void Start()
        {
                tutorialText = GetComponentInChildren<TMP_Text>();
                // Replaced by texts[0] in the first Update.
                tutorialText.text =  "Hello!";
        }

        void Update()
        {
                if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Space))
                {
                        tutorialIndex++;
                }

                // Past the last line the index keeps rising while the final prompt stays on
                // screen.
                if (tutorialIndex >= texts.Length)
                {
                        return;
                }

                tutorialText.text = texts[tutorialIndex];
        }

    
}
