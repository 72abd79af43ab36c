/*
 * Turns a mouse drag between two PointControllers into a cut request. A press picks the nearest
 * point within pointRadius as the start. While a start is held, the LineRenderer's second end
 * snaps to any point within the smaller lineAimRadius, or else follows the cursor. On release, a
 * different point within pointRadius sends TryCutPolygon to the listener and any other release
 * sends UnsuccessfulCut; then the line is hidden and both ends are cleared. SetActive(false) stops
 * all of this input handling.
 */
using UnityEngine;

/// <summary>
/// Line controller is responsible for drawing and cut action.
/// </summary>
public class LineController : AbstractController
{
    /// <summary>
    /// Strict upper bound, in world units, on the cursor's 2D distance when picking the start and
    /// end points.
    /// </summary>
    public float pointRadius =1.5f;
    /// <summary>
    /// Smaller radius used only while dragging, so the preview snaps to a point only when the
    /// cursor is close to it.
    /// </summary>
    public float lineAimRadius = 0.3f;
    public float lineWidth = 0.1f;
    public Color color;

    /// <summary>
    /// When false, OnEnabledUpdate returns at once, so no drag starts, moves or ends, and a drag
    /// already started stays pending until input is active again.
    /// </summary>
    private bool m_isActive = true;
    private PointController m_lineStart;
    private PointController m_lineEnd;
    private LineRenderer m_lineRenderer;
    /// <summary>
    /// Must be set before the first release that follows a successful press, because both outcomes
    /// call it without a null check.
    /// </summary>
    private ILineActionListener m_lineActionListener;

    public void SetLineActionListener(ILineActionListener listener)
    {
        m_lineActionListener = listener;
    }

    public void SetActive(bool isActive)
    {
        m_isActive = isActive;
    }

    public bool IsActive()
    {
        return m_isActive;
    }

    protected override void Start()
    {
        m_lineRenderer = GetComponent<LineRenderer>();
        m_lineRenderer.material.color = color;
        m_lineRenderer.SetColors(color, color);
        m_lineRenderer.SetWidth(lineWidth, lineWidth);
        m_lineRenderer.SetVertexCount(2);
    }

    protected override void OnEnabledUpdate()
    {
        if (!m_isActive)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // On a miss the out parameter sets m_lineStart to null, so a press away from every
            // point starts no drag.
            if (GetPointControllerAtClickedPosition(pointRadius, out m_lineStart))
            {
                m_lineRenderer.SetVertexCount(2);
                m_lineRenderer.SetPosition(0, new Vector3(m_lineStart.transform.position.x, m_lineStart.transform.position.y, 1));
            }
        }

        // Runs on every frame after a successful press, including the press frame itself, so the
        // line's second end stays current.
        if (m_lineStart)
        {
            PointController nextLinePoint;
            if (GetPointControllerAtClickedPosition(lineAimRadius, out nextLinePoint))
            {
                var pointPosition = new Vector3(nextLinePoint.transform.position.x, nextLinePoint.transform.position.y, 1);
                m_lineRenderer.SetPosition(1, pointPosition);
            }
            else
            {
                m_lineRenderer.SetPosition(1, GetMousePositionInWorldPoint());
            }
        }

        // A release with no held start does nothing, so clicks that missed every point never reach
        // the listener.
        if (Input.GetMouseButtonUp(0))
        {
            if (m_lineStart)
            {
                // Releasing on the start point itself counts as unsuccessful, because the start
                // and end must differ.
                if (GetPointControllerAtClickedPosition(pointRadius, out m_lineEnd) && m_lineStart != m_lineEnd)
                {
                    m_lineActionListener.TryCutPolygon(m_lineStart, m_lineEnd);
                }
                else
                {
                    m_lineActionListener.UnsuccessfulCut();
                }

                // Zero vertices hide the line; the next successful press sets the count back to
                // two.
                m_lineRenderer.SetVertexCount(0);
                m_lineStart = null;
                m_lineEnd = null;
            }
        }
    }

    private Vector3 GetMousePositionInWorldPoint()
    {
        // Needs a Camera on this object or a parent; z is replaced with 1 to match the line's
        // other vertex.
        Vector3 position = GetComponentInParent<Camera>().ScreenToWorldPoint(Input.mousePosition);
        return new Vector3(position.x, position.y, 1);
    }

    private bool GetPointControllerAtClickedPosition(float radius, out PointController point)
    {
        // Scans every active PointController in the scene on each call, and OnEnabledUpdate may
        // call this up to three times per frame.
        PointController[] points = FindObjectsOfType<PointController>();
        point = null;
        var minDistance = float.MaxValue;

        foreach (PointController pointController in points)
        {
            // Converting to Vector2 drops z, so only x and y count, and ties keep the first point
            // found. Example: with points at 0.4 and 1.2, a radius of 1.5 picks the 0.4 one, while
            // a radius of 0.3 picks neither.
            float distance = Vector2.Distance(pointController.transform.position, GetMousePositionInWorldPoint());
            if (distance < radius && minDistance > distance)
            {
                minDistance = distance;
                point = pointController;
            }
        }

        // Returns false with a null point when nothing lies within the radius.
        if (point != null)
        {
            return (bool)point;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Protocol for line action listener.
    /// </summary>
    public interface ILineActionListener
    {
        /// <summary>
        /// Called on release when the start and end are distinct points within pointRadius.
        /// </summary>
        void TryCutPolygon(PointController start, PointController end);

        /// <summary>
        /// Called on any release after a successful press that does not meet that condition.
        /// </summary>
        void UnsuccessfulCut();
    }
}
