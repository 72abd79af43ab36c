/*
 * Point marker that caches its Renderer in Start and shows or hides it whenever the base class
 * reports an enable state change.
 */
using Shared021_025;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class PointController : AbstractController
{
    private Renderer m_lineRender;

    protected override void Start()
    {
        m_lineRender = GetComponent<Renderer>();
    }

    protected override void OnChangeEnableState(bool isEnabled)
    {
        m_lineRender.enabled = isEnabled;
    }
}
