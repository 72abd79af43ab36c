/*
 * Zooms the zoomableLevels object by scaling it in steps of 0.075 on x and y, starting from 1 at
 * Start.
 */
using UnityEngine;
using Module013;

public class ZoomController : MonoBehaviour {
    public GameObject zoomableLevels;
    // Use this for initialization

    void Start()
    {
        zoomableLevels.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }
    public void zoomIn()
    {
        // The bound is checked before the step, so the scale can pass it. From 1.0, zoomIn goes up
        // to 1.45 and then one more step to 1.525. zoomOut goes 0.925, then 0.85, and stops.
        if (zoomableLevels.transform.localScale.x < 1.5f)
        {
            zoomableLevels.transform.localScale += new Vector3(0.075f, 0.075f);
        }
    }
    public void zoomOut()
    {
        if (zoomableLevels.transform.localScale.x > 0.9f)
        {
            zoomableLevels.transform.localScale -= new Vector3(0.075f, 0.075f);
        }
    }
    // Update is called once per frame
    void Update () {

    }
}
