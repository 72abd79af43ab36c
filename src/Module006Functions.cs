using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no behaviour; Start and Update are empty.
/// </summary>
public class Module006Functions : MonoBehaviour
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
