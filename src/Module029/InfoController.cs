using UnityEngine;

namespace Module029
{
    /// <summary>
    /// Only toggles the info panel and holds no other state.
    /// </summary>
    public class InfoController : MonoBehaviour
    {
			public GameObject InfoPanel;

			// Use this for initialization
			void Start ()
			{

			}

			public void ShowInfoPanel()
			{
				InfoPanel.SetActive (true);
			}

			public void HideInfoPanel()
			{
				InfoPanel.SetActive (false);
			}

			// Update is called once per frame
			void Update ()
			{

			}
    }
}
