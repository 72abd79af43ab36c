/*
 * Keeps four TextMesh label references set in the Inspector for other scripts to use; Start and
 * Update are empty.
 */
using UnityEngine;

namespace Module011 {
	public class AiMModule011_PizzamanController : MonoBehaviour {

		public TextMesh first_label;
		public TextMesh second_label;
		public TextMesh third_label;
		public TextMesh fourth_label;

		// Use this for initialization
			void Start () {
			
			}

			void Update()
			{
			}

		}
}
