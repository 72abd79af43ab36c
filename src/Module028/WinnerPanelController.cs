/*
 * Sends the winner panel's menu button through the play screen's back handling, which ends the
 * level and returns to the start screen.
 */
using UnityEngine;

namespace Module028
{
    public class WinnerPanelController : MonoBehaviour
    {
        public GameObject GamePlay;
        private GameObject Level;

        public void GoToMenu()
        {
            GameObject.Find("PlayScreenGO").GetComponent<PlayScreenController>().BackButtonClick();
        }
    }
}
