using UnityEngine;

public class AiMModule014BubbleLeftFlip : MonoBehaviour {
    // Use this for initialization
    void Start () {
	

    }


    void OnGUI()
    {

    }

    // Update is called once per frame
    void Update () {
        // Done every frame so both axes stay negative even if something else rescales the bubble.
        transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), -Mathf.Abs(transform.localScale.y), transform.localScale.z);
    }
}
