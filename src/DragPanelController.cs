/*
 * Unity component whose start, per-frame and mouse-down handlers all have empty bodies.
 */
using UnityEngine;

public class DragPanelController : MonoBehaviour {

    void Start()
    {

    }

    void Update()
    {

    }

    void OnMouseDown()
    {

    }
}
