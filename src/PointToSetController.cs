/*
 * A component whose Start and Update are empty, so attaching it adds no behavior.
 */
using UnityEngine;

public class PointToSetController : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
