/*
 * One column of a chart: it shows its index and value in two Text objects, switches its Image
 * among four inspector colors, and forwards a drag on itself to the active mode controller. Start
 * picks the LearnMode object for the two learn levels and PlayMode otherwise, looking both up by
 * scene object name, so DragColumn relies on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module030
{
	public class ColumnPanelController : MonoBehaviour
	{
		public GameObject ValueText;
		public GameObject ColumnIndexText;
		public Color32 BasicColor;
		public Color32 MedianColor;
		public Color32 ModusColor;
		public Color32 AverageColor;
		public Button DragButton;
		private GameObject MainController;
		private GameObject GameController;
		/// <summary>
		/// This stays -1 until SetIndex is called, and DragColumn passes it on as is.
		/// </summary>
		private int index = -1;
		/// <summary>
		/// The starting value of 4 is not written to ValueText until SetValue runs.
		/// </summary>
		private int value = 4;

		// Use this for initialization
		void Start ()
		{
			GameController = GameObject.Find ("GameController");
			if (GameController.GetComponent<GameController> ().level == Module030.GameController.Level.Learn1 || GameController.GetComponent<GameController> ().level == Module030.GameController.Level.Learn2) {
				MainController = GameObject.Find ("LearnMode");
			} else {
				MainController = GameObject.Find ("PlayMode");
			}
		}

		public void SetMedianColor()
		{
			gameObject.GetComponent<Image> ().color = MedianColor;
		}

		public void SetModusColor()
		{
			gameObject.GetComponent<Image> ().color = ModusColor;
		}

		public void SetAverageColor()
		{
			gameObject.GetComponent<Image> ().color = AverageColor;
		}

		public void ResetColor()
		{
			gameObject.GetComponent<Image> ().color = BasicColor;
		}

		public void SetIndex(int index)
		{
			this.index = index;
			ColumnIndexText.GetComponent<Text> ().text = index.ToString();
		}

		public void SetValue(int v)
		{
			value = v;
			ValueText.GetComponent<Text> ().text = value.ToString();
		}

		public int GetValue()
		{
			return value;
		}

		public int GetIndex()
		{
			return index;
		}

		public void DragColumn()
		{
			MainController.GetComponent<MainLevelsController> ().StartDragging (index);
		}
	}
}
