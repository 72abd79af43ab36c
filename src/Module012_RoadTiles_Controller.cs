using UnityEngine;

/// <summary>
/// This component defines no behaviour beyond empty Unity callbacks.
/// </summary>
public class Module012_RoadTiles_Controller : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
