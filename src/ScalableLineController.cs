/*
 * Draws one gray line whose endpoints pass through caller-supplied x and y transforms, each given
 * a scale of (index+1)·currentScale, and hides the line when its scaled start point falls outside
 * a screen rectangle. Callers set the position, bounds and transforms. Start fills in identity
 * transforms for any that were not set and finds the camera. Update then recomputes both endpoints
 * every frame.
 */
using System;
using UnityEngine;
using Shared021_025;

public class ScalableLineController : SingleLineController {
    public float currentScale;

    private Camera m_camera;
    private Func<float, float, float> m_updateXMethod;
    private Func<float, float, float> m_updateYMethod;

    private ScreenRect m_bounds;
    private int m_index;

    private string m_textRepresentation;

    public void SetTextRepresentation(string text) {
        m_textRepresentation = text;
    }

    public void SetPosition(int index, Vector3 start, Vector3 end) {
        SetPosition(start, end);
        // The index feeds CalculateScale, so lines with higher indices get proportionally larger
        // scales.
        m_index = index;
    }

    public void SetBounds(ScreenRect bounds) {
        m_bounds = bounds;
    }

    public void SetUpdateXMethod(Func<float, float, float> method) {
        m_updateXMethod = method;
    }

    public void SetUpdateYMethod(Func<float, float, float> method) {
        m_updateYMethod = method;
    }

    public float GetScaledStartX() {
        return m_updateXMethod(m_start.x, CalculateScale());
    }

    public float GetScaledStartY() {
        return m_updateYMethod(m_start.y, CalculateScale());
    }

    public float GetScaledEndX() {
        return m_updateXMethod(m_end.x, CalculateScale());
    }

    public float GetScaledEndY() {
        return m_updateYMethod(m_end.y, CalculateScale());
    }

    public bool IsInBounds() {
        // Only the start point is tested, and this needs m_camera, which is found in Start.
        Vector3 screenPoint = m_camera.WorldToScreenPoint(CalculateStartVector());
        // Screen coordinates count y from the bottom, while the rectangle is checked with y
        // counted from the top.
        screenPoint.y = Screen.height - screenPoint.y;
        return m_bounds.originalRect.Contains(screenPoint);
    }

    public override string ToString() {
        return m_textRepresentation;
    }

    protected override void SetLineValues() {
        m_lineRenderer.SetWidth(0.03f, 0.03f);
        m_lineRenderer.SetColors(Color.gray, Color.gray);
    }

    protected override void Start () {
        base.Start();
        m_camera = GetComponentInParent<Camera>();

        // Filled in only if no method was set before Start; the identity ignores the scale.
        if (m_updateXMethod == null) {
            m_updateXMethod = delegate (float x, float scaled) { return x; };
        }

        if (m_updateYMethod == null) {
            m_updateYMethod = delegate (float y, float scaled) { return y; };
        }
	}
	
	protected override void Update () {
        Vector3 start = CalculateStartVector();
        m_lineRenderer.SetPosition(0, start);

        Vector3 end = CalculateEndVector();
        m_lineRenderer.SetPosition(1, end);

        m_lineRenderer.enabled = IsInBounds();
    }

    private float CalculateScale() {
        // For example, index 2 with currentScale 0.5 gives 3 × 0.5 = 1.5.
        return 1 * (m_index+1) * currentScale;
    }

    private Vector3 CalculateStartVector() {
        return new Vector3() {
            x = GetScaledStartX(),
            y = GetScaledStartY(),
            z = m_start.z
        };
    }

    private Vector3 CalculateEndVector() {
        return new Vector3() {
            x = GetScaledEndX(),
            y = GetScaledEndY(),
            z = m_end.z
        };
    }
}
