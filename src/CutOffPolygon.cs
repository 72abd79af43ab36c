/*
 * A polygon piece drawn at depth 1.2 whose Animator is switched on and given the startFallDown
 * flag to start its animation, and whose position and rotation can be reset to the origin.
 */
using UnityEngine;

public class CutOffPolygon : BasePolygon
{
    public void StartCutAnimation()
    {
        GetComponent<Animator>().enabled = true;
        GetComponent<Animator>().SetBool("startFallDown", true);
    }

    public void RestoreDefaultPosition()
    {
        transform.position = new Vector3(0, 0, 0);
        transform.rotation = Quaternion.identity;
    }

    protected override float GetZPosition()
    {
        return 1.2f;
    }
}
