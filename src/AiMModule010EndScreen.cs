using UnityEngine;
using UnityEngine.UI;

// End screen for the AiM snail rally module
// ~~~~~~~~~~

public class AiMModule010EndScreen : MonoBehaviour
{
    // ~~~~~~~~~~~~~
    // Start
    // ~~~~~~~~~~~~~
    private void Start () 
    {
    }

    // ~~~~~~~~~~~~~
    // Update
    // ~~~~~~~~~~~~~
    private void Update () 
    {

    }
}
