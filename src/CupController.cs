/*
 * Tracks a cup's clicks, state and volume and owns its measurement lines. Each MeasureLine
 * reparents a line object and styles its LineRenderer, and ClearLines destroys those objects and
 * empties the list. OnMouseDown records a click only while the cup is selected, and the click
 * stays set until setClick resets it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CupController : MonoBehaviour
{
    public class MeasureLine
    {
        public GameObject line_object;
        public LineRenderer line_renderer;
        public float y_pos;

        /// <summary>
        /// Takes the line's shader, colour, width (both ends set to scale) and sorting order, and
        /// keeps positionY as y_pos.
        /// </summary>
        public MeasureLine(GameObject go,  Color lc, float scale, int order, Transform parent, Shader s, float positionY)
        {
            y_pos = positionY;
            line_object = go;
            line_object.transform.parent = parent;
            line_renderer = go.GetComponent<LineRenderer>();
            line_renderer.material.shader = s;
            line_renderer.material.color = lc;
            line_renderer.SetColors(lc, lc);
            line_renderer.SetWidth(scale, scale);
            line_renderer.sortingOrder = order;
        }

    }

    public GameObject cup_sprite;
    public GameObject cup_water;
    public List<MeasureLine> measure_lines = new List<MeasureLine>();

    private float one_litter;
    private float original_y;
    private int cup_state;
    private int cup_volume;
    private bool selected = true;
    private bool click;

    void OnMouseDown()
    {
        if (this.selected == true)
            this.click = true;

    }
    public void SetSelected(bool value)
    {
        this.selected = value;
    }

    public bool wasClicked()
    {
        return this.click;
    }
    /// <summary>
    /// Clears the recorded click so wasClicked returns false until the next mouse press on a
    /// selected cup.
    /// </summary>
    public void setClick(bool val)
    {
        this.click = false;
    }

    public void SetState(int value)
    {
        this.cup_state = value;
    }
    public int GetState()
    {
        return this.cup_state;
    }

    public int GetVolume()
    {
        return cup_volume;
    }

    public void SetVolume(int volume)
    {
        cup_volume = volume;
    }

    public void ClearLines()
    {
        for (int i = 0; i < this.measure_lines.Count; ++i)
        {
            // Destroying the objects before Clear leaves no line object alive without a list
            // entry.
            Destroy(this.measure_lines[i].line_object);
        }
        this.measure_lines.Clear();
    }
}
