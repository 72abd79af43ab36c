using UnityEngine;

public class AiMModule014BubbleRightFlip : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {


    }


    void OnGUI()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Keeps only y negative every frame, so the bubble is flipped vertically while x follows
        // whatever else sets it.
        transform.localScale = new Vector3(transform.localScale.x, -Mathf.Abs(transform.localScale.y), transform.localScale.z);
    }
}
