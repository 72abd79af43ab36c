/*
 * Shows a translated label: SetText stores a text key, and Update translates it into the Text
 * component every frame, so a language change shows up without another SetText call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Module029
{
    public class LabelController : MonoBehaviour
    {
			public Text LabelText;

			private string TextID = String.Empty;

			// Use this for initialization
			void Start ()
			{

			}

			public void SetSize(Vector2 size)
			{
				gameObject.GetComponent<RectTransform> ().sizeDelta = size;
				// The font size is a tenth of the width in whole units, so a 355 px wide label
				// gets size 35.
				LabelText.fontSize = (int)size.x / 10;
			}

			public void SetPosition(Vector2 position)
			{
				gameObject.GetComponent<RectTransform> ().anchoredPosition = position;
			}

			public void SetText(String textID)
			{
				this.TextID = textID;
			}

			// Update is called once per frame
			void Update ()
			{
				LabelText.text = AiMTranslator.Translate(TextID);
			}
    }
}
