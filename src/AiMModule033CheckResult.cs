/*
 * On mouse release, if the linked play screen's click flag is set, this runs one of three result
 * checks on that play screen. The check depends on its current level: level 2, level 3, or levels
 * 4 and 5 share the third check. Any other level does nothing.
 */
using UnityEngine;

public class AiMModule033CheckResult : MonoBehaviour {

    public GameObject play_screen;

    void OnMouseUp()
    {
        if (play_screen.GetComponent<AiMModule033PlayScreen>().click)
        {
            int level = play_screen.GetComponent<AiMModule033PlayScreen>().current_level;
            if (level == 2)
            {
                play_screen.GetComponent<AiMModule033PlayScreen>().CheckResult1();
            }
            else if (level == 3)
            {
                play_screen.GetComponent<AiMModule033PlayScreen>().CheckResult2();
            }
            else if (level == 4 || level == 5)
            {
                play_screen.GetComponent<AiMModule033PlayScreen>().CheckResult3();
            }
        }

    }

}
