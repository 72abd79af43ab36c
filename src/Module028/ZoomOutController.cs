using UnityEngine;
using UnityEngine.UI;

namespace Module028
{
    /// <summary>
    /// Zooms out on every frame while held. It mirrors ZoomInController.
    /// </summary>
    public class ZoomOutController : Button
    {
        private GameObject game;
        private bool isZooming;

        // Update is called once per frame
        void Update()
        {
            // The level is found again whenever no active level is cached, so it follows whichever
            // level is currently active.
            if (game == null || !game.activeInHierarchy)
            {
                game = GameObject.Find("GamePlayLevel1");
                if (game == null)
                    game = GameObject.Find("GamePlayLevel2");
                if (game == null)
                    game = GameObject.Find("GameLearn");
            }
            if (IsPressed())
            {
                game.GetComponent<GameController>().ZoomOut();
                isZooming = true;
            }
            else
            {
                // Clears the game's zoom flag only on the first frame after release.
                if (isZooming)
                {
                    isZooming = false;
                    game.GetComponent<GameController>().isZooming = false;
                }
            }
        }
    }
}
