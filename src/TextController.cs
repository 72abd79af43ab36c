using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Keeps a UI Text translated every frame, with optional fixed prefix and suffix, and can size its
/// font from the screen.
/// </summary>
public class TextController : MonoBehaviour {

    public string TranslateID; //ID pre preklad
    public string PreFix;
    public string PostFix;
    /// <summary>
    /// A value above 0 takes priority over VerticalRatio. Values are integer percent, so 1080
    /// pixels at 5 gives 54.
    /// </summary>
    public int HorizontalRatio; // pomer okna podla vysky  3 => 3%, 5 => 5%, 100 => 100%
    public int VerticalRatio;  //pomer okna podla sirky
        
    // Use this for initialization
    void Start() {
        if (HorizontalRatio==0 && VerticalRatio==0) {//ked nema nastaveny ratio v inspektorovi
            // Leaving both at 0 keeps the inspector font size; PostFix null handling below is
            // skipped too, which string concatenation tolerates.
            return;
        }
        if (HorizontalRatio > 0) {
            gameObject.GetComponent<Text>().fontSize = (Screen.height * HorizontalRatio) / (100);
        }else {
            gameObject.GetComponent<Text>().fontSize = (Screen.width * VerticalRatio) / (100);
        }
        if (PostFix == null) {
                PostFix = string.Empty;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (string.IsNullOrEmpty(TranslateID))
            TranslateID = String.Empty;
        // A failed lookup is logged and the previous text stays shown. The log repeats every frame
        // while the failure continues.
        try {
                gameObject.GetComponent<Text>().text = PreFix + AiMTranslator.Translate(TranslateID) + PostFix;
            }catch (Exception e) {
                Debug.Log("Error " + e.Message + ": Translator nenašiel text pre ID: " + TranslateID);
            }
    }
}
