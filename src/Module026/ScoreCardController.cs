using UnityEngine;
namespace Module026
{
    /// <summary>
    /// Keeps two score fields, but SetScore does not store the values it receives.
    /// </summary>
    public class ScoreCardController : MonoBehaviour {
        private int ScorePlayer1;   //body prveho hraca
        private int ScorePlayer2;

        // Use this for initialization
        void Start () {
	
	    }
	
	    // Update is called once per frame
	    void Update () {
	
	    }

        public void SetScore(int player1, int player2) {
        }
    }
}
