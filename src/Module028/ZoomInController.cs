using UnityEngine;
using UnityEngine.UI;

namespace Module028
{
    /// <summary>
    /// Zooms on every frame while the button is held, not once per click.
    /// </summary>
    public class ZoomInController : Button
    {
        private bool isZooming;
        private GameObject game;
        // Update is called once per frame
        void Update()
        {
            // The level is cached and looked up again when it is missing or inactive.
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
                game.GetComponent<GameController>().ZoomIn();
                isZooming = true;
            }
            else
            {
                // On release the controller's zoom flag is cleared once, which ends the zoom on
                // the game side.
                if (isZooming)
                {
                    isZooming = false;
                    game.GetComponent<GameController>().isZooming = false;
                }
            }
        }
    }
}
