/*
 * Each button stores a fraction type on the GameController singleton before opening the start
 * screen; PolygonData.TryCut later reads that stored type to judge a cut.
 */
using Shared021_025;
using UnityEngine;
using AiMOfflineSDK;

namespace Module021
{
	public class ChooseGameTypeScreen : BaseScreen
	{

        public void OnSmallerFractionButtonClicked()
        {
            GameController.Instance.fractionType = GameController.FractionType.SMALLER_FRACTION;
            GameController.Instance.ShowStartScreen();
        }

        public void OnBiggerFractionButtonClicked()
        {
            GameController.Instance.fractionType = GameController.FractionType.BIGGER_FRACTION;
            GameController.Instance.ShowStartScreen();
        }

    }
}
