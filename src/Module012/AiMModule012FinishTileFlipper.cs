using UnityEngine;

namespace Module012 {
	/// <summary>
	/// Keeps this object and its first child mirrored on x every frame.
	/// </summary>
	public class AiMModule012FinishTileFlipper : MonoBehaviour {

		// Use this for initialization
		void Start () {
		}

		void OnGUI () {
		}

		// Update is called once per frame
		void Update () {
			// Uses -Abs instead of negating, so running every frame keeps the mirror and never
			// flips it back.
			transform.localScale = new Vector3(- Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
			// Throws if there is no child.
			transform.GetChild(0).localScale = new Vector3(- Mathf.Abs(transform.GetChild(0).localScale.x), transform.GetChild(0).localScale.y, transform.GetChild(0).localScale.z);
		}
	}
}
