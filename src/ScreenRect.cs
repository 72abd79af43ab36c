/*
 * Wraps a Unity Rect with read-only edge and center values, plus a world-space rect that is set
 * separately.
 */
using UnityEngine;

public class ScreenRect
{
    private Rect m_baseRect;

    public ScreenRect(float x, float y, float width, float height)
    {
        m_baseRect = new Rect(x, y, width, height);
    }

    public float height { get { return m_baseRect.height; } }

    public float width { get { return m_baseRect.width; } }

    public float startX { get { return m_baseRect.x; } }

    public float startY { get { return m_baseRect.y; } }

    /// <summary>
    /// Each end value is the start plus the size: x 20 and width 1880 give an endX of 1900.
    /// </summary>
    public float endX { get { return m_baseRect.x + m_baseRect.width; } }

    public float endY { get { return m_baseRect.y + m_baseRect.height; } }

    public float centerY { get { return (startY + height / 2); } }

    public float centerX { get {return (startX + width / 2);} }

    /// <summary>
    /// Returns a new Rect on every call, so changing it leaves this object unchanged.
    /// </summary>
    public Rect originalRect { get { return new Rect(m_baseRect); } }

    /// <summary>
    /// The constructor does not set it, so it holds the default zero Rect until code in the same
    /// assembly assigns it.
    /// </summary>
    public Rect worldPositionRect { get; internal set; }
}
