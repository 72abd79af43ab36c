using UnityEngine;

/// <summary>
/// next is a public reference to another object; this script itself never reads it.
/// </summary>
public class Module012_TurningHandler : MonoBehaviour
{
    public GameObject next;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
