/*
 * Holds the main playable polygon. Initialize shifts its vertices by the object's position and
 * places a marker object on each one. The cut methods find vertices by position, ask the polygon
 * data whether the line stays inside and whether TryCut succeeds, and wrap the two resulting point
 * sets in new PolygonData. A successful CutAtPoints destroys the markers and helper lines.
 * FindSolution runs the same tests but leaves everything on screen. Helper lines are kept in a
 * list that Update shows or hides each frame and OnDisable destroys.
 */
using Module021;
using Shared021_025;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainPolygon : BasePolygon
{
    [SerializeField]
    private GameObject helperLineObject;

    public GameObject cutOffPolygon;
    public GameObject goodPolygon;
    /// <summary>
    /// Marker objects created by DrawPointsOnPolygon, one per vertex and in vertex order; Clear
    /// destroys them.
    /// </summary>
    public GameObject[] points;
    /// <summary>
    /// Lines added by AddHelperLine, tracked so Update can toggle them and ClearHelperLines can
    /// destroy them.
    /// </summary>
    private List<GameObject> m_helperLines = new List<GameObject>();

    /// <summary>
    /// Cuts along the line between two marker points. It returns false without clearing anything
    /// when the line leaves the polygon or TryCut fails.
    /// </summary>
    public bool CutAtPoints(Module021.LevelData level, PointController firstPoint, PointController secondPoint, out PolygonData good, out PolygonData cutOff)
    {
        // Get indexes of points
        int start = -1, end = -1;
        // Vector2.Equals is an exact comparison against the marker position with z dropped. It
        // matches because DrawPointsOnPolygon creates each marker at the vertex's exact
        // coordinates. Only the first matching vertex is taken, and an index stays -1 when nothing
        // matches.
        for (int i = 0; i < m_polygonData.points.Length; i++)
        {
            Vector2 point = firstPoint.transform.position;
            Vector2 point2 = secondPoint.transform.position;
            if (start == -1 && m_polygonData.points[i].Equals(point))
            {
                start = i;
            }
            if (end == -1 && m_polygonData.points[i].Equals(point2))
            {
                end = i;
            }
        }

        // Assigment needed for compiler, not needed in return
        good = null;
        cutOff = null;

        // The inside test runs before TryCut here, so a line that leaves the polygon is rejected
        // without trying the cut.
        if (m_polygonData.IsLineOutsideOfPolygon(start, end)) return false;

        Vector2[] goodPoints, cutOffPoints;
        if (m_polygonData.TryCut(level, start, end, out goodPoints, out cutOffPoints))
        {
            // Cut was successful, clear the polygon and helper lines and create the two parts
            Clear();
            ClearHelperLines();

            // Both parts overwrite whatever the constructor set with the uncut polygon's centroid
            // and scale, so the two pieces share one reference frame.
            good = new PolygonData(goodPoints, GetComponentInParent<Camera>());
            good.centroid = m_polygonData.centroid;
            good.scale = m_polygonData.scale;

            cutOff = new PolygonData(cutOffPoints, GetComponentInParent<Camera>());
            cutOff.centroid = m_polygonData.centroid;
            cutOff.scale = m_polygonData.scale;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Brute-force search over every ordered pair of distinct vertices, returning the first pair
    /// for which TryCut succeeds and the line stays inside. With n vertices this is up to n × (n −
    /// 1) tries, e.g. 12 for a square, and each pair is tried in both directions. Unlike
    /// CutAtPoints it clears nothing, and on failure every output is zero or null.
    /// </summary>
    public bool FindSolution(LevelData level, out Vector2 startPosition, out Vector2 endPosition, out PolygonData good, out PolygonData cutOff)
    {
        for (int i = 0; i < m_polygonData.points.Length; i++)
        {
            for (int pointIndex = 0; pointIndex < m_polygonData.points.Length; pointIndex++)
            {
                if (i == pointIndex)
                {
                    // Not drawable index
                    continue;
                }

                Vector2[] goodPoints, cutOffPoints;
                // TryCut runs before the inside test here, so it is called for every pair,
                // including pairs whose line leaves the polygon.
                if (m_polygonData.TryCut(level, i, pointIndex, out goodPoints, out cutOffPoints) 
                    && !m_polygonData.IsLineOutsideOfPolygon(i, pointIndex))
                {
                    startPosition = m_polygonData.points[i];
                    endPosition = m_polygonData.points[pointIndex];

                    PolygonData goodPolygon = new PolygonData(goodPoints, GetComponentInParent<Camera>());
                    goodPolygon.centroid = m_polygonData.centroid;
                    goodPolygon.scale = m_polygonData.scale;

                    PolygonData cutOffPolygon = new PolygonData(cutOffPoints, GetComponentInParent<Camera>());
                    cutOffPolygon.centroid = m_polygonData.centroid;
                    cutOffPolygon.scale = m_polygonData.scale;

                    good = goodPolygon;
                    cutOff = cutOffPolygon;
                    return true;
                }
            }
        }
        startPosition = Vector2.zero;
        endPosition = Vector2.zero;
        good = null;
        cutOff = null;
        return false;
    }

    /// <summary>
    /// Tints the mesh with the bad colour and, through a coroutine, restores the good colour 0.15
    /// seconds later.
    /// </summary>
    public void UnsucessfulCut()
    {
        MeshRenderer renderer = GetComponent<MeshRenderer>();
        renderer.material.SetColor("_TintColor", m_badColor);
        StartCoroutine(Timer.Start(0.15f, false, () => { renderer.material.SetColor("_TintColor", m_goodColor); }));
    }

    /// <summary>
    /// Draws a helper line between two vertices given by index. The object is created at the
    /// origin, and its two ends are placed at the vertex positions with z = 1.05.
    /// </summary>
    public void AddHelperLine(int startPointIndex, int endPointIndex)
    {
        GameObject helperLine = Instantiate(helperLineObject, Vector2.zero, Quaternion.identity) as GameObject;
        m_helperLines.Add(helperLine);

        LineRenderer renderer = helperLine.GetComponent<LineRenderer>();
        renderer.SetVertexCount(2);

        Vector3 start = m_polygonData.points[startPointIndex];
        start.z = 1.05f;
        Vector3 end = m_polygonData.points[endPointIndex];
        end.z = 1.05f;

        renderer.SetPosition(0, start);
        renderer.SetPosition(1, end);
    }

    /// <summary>
    /// After the base setup, every vertex is shifted by the object's x and y position. The markers
    /// are then placed on the shifted points, which is what lets the exact matching in CutAtPoints
    /// find them.
    /// </summary>
    public override void Initialize(PolygonData polygonData)
    {
        base.Initialize(polygonData);
        for (int i = 0; i < m_polygonData.points.Length; i++)
        {
            m_polygonData.points[i].y += gameObject.transform.position.y;
            m_polygonData.points[i].x += gameObject.transform.position.x;
        }
        DrawPointsOnPolygon(m_polygonData.points);
    }

    public override void Clear()
    {
        base.Clear();
        foreach (var item in points)
        {
            Destroy(item);
        }
    }

    /// <summary>
    /// Replaces the base Update without calling it. Whenever CoreHelper reports that no update
    /// action may run, the mesh and helper lines are hidden, not destroyed.
    /// </summary>
    protected override void Update()
    {
        bool active = CoreHelper.CanPerformUpdateAction();

        GetComponent<MeshRenderer>().enabled = active;
        m_helperLines.ForEach((o) => o.SetActive(active));
    }

    /// <summary>
    /// Helper lines are destroyed on disable, so re-enabling the component does not bring them
    /// back.
    /// </summary>
    private void OnDisable()
    {
        ClearHelperLines();
    }

    private void DrawPointsOnPolygon(Vector2[] vectorPoints)
    {
        // A new marker array is allocated on every call.
        points = new GameObject[vectorPoints.Length];
        for (int i = 0; i < vectorPoints.Length; i++)
        {
            points[i] = Instantiate(pointObject, vectorPoints[i], Quaternion.identity) as GameObject;
            // Markers are drawn at twice their size in x and y.
            points[i].transform.localScale = new Vector3(2, 2, 1);
            points[i].tag = pointObject.tag;
        }
    }

    private void ClearHelperLines()
    {
        // Emptying the list after destroying the lines keeps Update from touching destroyed
        // objects.
        m_helperLines.ForEach((o) => Destroy(o));
        m_helperLines.Clear();
    }
}
