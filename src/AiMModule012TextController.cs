/*
 * Stores each text object's starting string once, then on every GUI pass replaces the shown text
 * with the translation of that stored string.
 */
using UnityEngine;
using UnityEngine.UI;

public class AiMModule012TextController : MonoBehaviour
{

  public GameObject[] texts;
  public string[] origins;

  // Use this for initialization
  void Start()
  {
    int i = 0;
    foreach (GameObject text in texts)
    {
      if (text.GetComponent<TextMesh>())
      {
        // origins is indexed in step with texts, so it needs at least as many slots; i also
        // advances for objects with neither text component.
        origins[i] = text.GetComponent<TextMesh>().text;
      }
      else if (text.GetComponent<Text>())
      {
        origins[i] = text.GetComponent<Text>().text;
      }
      i++;
    }
  }

  void OnGUI()
  {
    int i = 0;
    foreach (GameObject text in texts)
    {
      if (text.GetComponent<TextMesh>())
      {
        text.GetComponent<TextMesh>().text = AiMTranslator.Translate(origins[i]);
      }
      else if (text.GetComponent<Text>())
      {
        text.GetComponent<Text>().text = AiMTranslator.Translate(origins[i]);
      }
      i++;
    }
  }
}
