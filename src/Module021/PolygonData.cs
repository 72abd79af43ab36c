/*
 * Holds one polygon's corners twice: points, which centring and scaling change in place, and
 * m_originalPoints, which ResetToDefaultValues copies back and TryCut reads. Scaling measures
 * reach from the origin, so it fits the polygon only after centring. IsLineOutsideOfPolygon tests
 * a chord against the current corners by segment intersection. TryCut splits the original outline
 * along the chord into two rings and compares their areas with a level's fraction.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Module021
{

    public class PolygonData
    {

        /// <summary>
        /// Cached by MoveToScreenCenter; GetCentroid returns it while it is non-zero, so zero
        /// counts as not yet computed.
        /// </summary>
        public Vector2 centroid;

        /// <summary>
        /// Works on a copy of the given array, which centring and scaling change in place; a
        /// second copy keeps the starting coordinates for reset and cutting.
        /// </summary>
        public PolygonData(Vector2[] _points, Camera camera){
            points = (Vector2[])_points.Clone();
            m_camera = camera;
            m_originalPoints = new Vector2[points.Length];
            Array.Copy(points, m_originalPoints, points.Length);
        }

        public Vector2[] points
        {
            get;
            private set;
        }

        private Vector2[] m_originalPoints;

        private Mesh m_mesh;

        private Camera m_camera;

        /// <summary>
        /// -1 marks the factor as not computed; the first ScaleToScreenSize fixes it and later
        /// calls reuse it.
        /// </summary>
        public float scale = -1;

        /// <summary>
        /// True when start and end are adjacent corners, so the chord is an edge, or when it
        /// crosses an edge that shares no corner with it. Edges touching an endpoint are skipped by
        /// value, because the chord meets them at that corner. In a square with corners 0 to 3,
        /// (0,1) is true as an edge; (0,2) is false, since every edge touches corner 0 or 2.
        /// </summary>
        public bool IsLineOutsideOfPolygon(int start, int end)
        {
         
            // Edges i to i+1 are checked, wrapping so the closing edge from the last point back to
            // the first is tested too.
            for (int i = 0; i < points.Length; i++){

                int next = (i + 1) % points.Length;

                if (i == start && next == end || i == end && next == start){
                    return true;
                }

                Vector2 point_first = points[i];
                Vector2 point_second = points[next];
                
                if(points[start].Equals(points[next]) || points[start].Equals(points[i]) || points[end].Equals(points[i]) || points[end].Equals(points[next])){
                    continue;
                }

                if (FindLineIntersection(points[start], points[end], point_first, point_second)){
                    return true;
                }

            }

            return false;

        }

        /// <summary>
        /// Both rings come from m_originalPoints, so the result ignores centring and scaling. Each
        /// ring includes both cut corners. For the smaller type, a ring is kept when total area
        /// divided by its own area matches the share. Otherwise, a ring whose part of the total
        /// matches is cut off and the other is kept. Example: areas 1 and 3 with share 0.25 give
        /// 1/4, so start-to-end is cut off. With no match, both outputs stay null.
        /// </summary>
        public bool TryCut(LevelData level, int start, int end, out Vector2[] goodSizePolygon, out Vector2[] cutOffPolygon)
        {

            goodSizePolygon = null;
            cutOffPolygon = null;

            if (start < 0 || start >= m_originalPoints.Length) return false;
            if (end < 0 || end >= m_originalPoints.Length) return false;

            List<Vector2> pointsFromStartToEnd = GetPointsFromTo(start, end);
            double polygonAreaStartToEnd = ComputeArea(pointsFromStartToEnd);

            List<Vector2> pointsFromEndToStart = GetPointsFromTo(end, start);
            double polygonAreaEndToStart = ComputeArea(pointsFromEndToStart);

            double totalArea = polygonAreaStartToEnd + polygonAreaEndToStart;

            // The ratios are compared unrounded, to within half a hundredth, as float corners put
            // an exact 3/8 or 9/8 on either side of its rounding.
            double share = level.enumerator / level.denominator;

            if (GameController.Instance.fractionType == GameController.FractionType.SMALLER_FRACTION)
            {
                if (Math.Abs(share - totalArea / polygonAreaStartToEnd) < 0.005)
                {
                    goodSizePolygon = pointsFromStartToEnd.ToArray();
                    cutOffPolygon = pointsFromEndToStart.ToArray();
                    return true;
                }

                if (Math.Abs(share - totalArea / polygonAreaEndToStart) < 0.005)
                {
                    goodSizePolygon = pointsFromEndToStart.ToArray();
                    cutOffPolygon = pointsFromStartToEnd.ToArray();
                    return true;
                }
            }
            else
            {

                if (Math.Abs(share - polygonAreaStartToEnd / totalArea) < 0.005)
                {
                    goodSizePolygon = pointsFromEndToStart.ToArray();
                    cutOffPolygon = pointsFromStartToEnd.ToArray();
                    return true;
                }

                if (Math.Abs(share - polygonAreaEndToStart / totalArea) < 0.005)
                {
                    goodSizePolygon = pointsFromStartToEnd.ToArray();
                    cutOffPolygon = pointsFromEndToStart.ToArray();
                    return true;
                }

            }

            return false;
            
        }

        /// <summary>
        /// Copies into the existing points array; centroid and scale keep their cached values, so
        /// later centring and scaling reuse them.
        /// </summary>
        public void ResetToDefaultValues()
        {
            Array.Copy(m_originalPoints, points, points.Length);
        }

        public void MoveToScreenCenter()
        {
            centroid = GetCentroid();

            for (int i = 0; i < points.Length; i++)
            {
                points[i].x -= centroid.x;
                points[i].y -= centroid.y;
            }
        }

        /// <summary>
        /// The top-right screen corner mapped to world space, minus the border twice per axis, is
        /// divided by the polygon's reach on each axis, and the smaller ratio wins; available (4,
        /// 3) against reach (2, 1) gives 2 and 3, so 2. Each call multiplies the current points, so
        /// a second call without a reset scales again.
        /// </summary>
        public void ScaleToScreenSize()
        {
            if (scale == -1)
            {
                var screen_bounds = m_camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

                float border = GameController.Instance.screenBorder;
                Vector2 screen_size_with_border = new Vector2(screen_bounds.x - border * 2, screen_bounds.y - border * 2);
                Vector2 polygon_size = PolygonSize();
                float w = screen_size_with_border.y / polygon_size.y;
                float m = screen_size_with_border.x / polygon_size.x;
                scale = Mathf.Min(m, w);
            }

            for (int i = 0; i < points.Length; i++)
            {
                points[i].x *= scale;
                points[i].y *= scale;
            }
        }

        public Vector2 GetCentroid()
        {
            return GetCentroid(false);
        }

        /// <summary>
        /// Shoelace centroid: each edge adds cross term a to the area sum and (xi+xj)*a to the
        /// coordinate sums. Tripling the area sum gives six times the signed area, and the winding
        /// sign cancels in the division.
        /// </summary>
        public Vector2 GetCentroid(bool useCurrentMeshCentroid)
        {
            if (useCurrentMeshCentroid == false && centroid.Equals(Vector2.zero) == false)
            {
                return centroid;
            }

            float x = 0, y = 0, signedArea = 0;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                float x0 = points[i].x, y0 = points[i].y;
                float x1 = points[j].x, y1 = points[j].y;
                float a = x0 * y1 - x1 * y0;
                signedArea += a;
                x += (x0 + x1) * a;
                y += (y0 + y1) * a;
            }
            signedArea *= 3;
            return new Vector2(x / signedArea, y / signedArea);

        }

        /// <summary>
        /// Largest absolute x and y, that is, the polygon's reach from the origin rather than its
        /// width and height.
        /// </summary>
        Vector2 PolygonSize()
        {
            float max_x = 0;
            float max_y = 0;

            for (int i = 0; i < points.Length; i++)
            {
                if (max_x < Mathf.Abs(points[i].x))
                    max_x = Mathf.Abs(points[i].x);

                if (max_y < Mathf.Abs(points[i].y))
                    max_y = Mathf.Abs(points[i].y);
            }

            return new Vector2(max_x, max_y);
        }

        /// <summary>
        /// Shoelace area in double precision, closing the ring from last point to first; the
        /// absolute value ignores winding.
        /// </summary>
        private double ComputeArea(List<Vector2> polygon){
            int n, p;
            double area= 0;
            for (n = 0; n < polygon.Count; n++) {
                p = (n + 1) % polygon.Count;
                area += (double)polygon[n].x * polygon[p].y;
                area -= (double)polygon[n].y * polygon[p].x;
            }
            area /= (double)2;
            return (area < 0 ? -area : area);
        }

        /// <summary>
        /// Walks forward from start to end inclusive, wrapping past the last index; with 8 corners,
        /// 6 to 2 gives 6, 7, 0, 1, 2. When start equals end, the whole ring is returned with that
        /// corner repeated.
        /// </summary>
        private List<Vector2> GetPointsFromTo(int start, int end){

            List<Vector2> pointsFromToAnother = new List<Vector2>();

            if (start < end){
                for(int i = start; i <= end; i++)
                    pointsFromToAnother.Add(m_originalPoints[i]);    
            }else{
                for (int i = start; i < m_originalPoints.Length; i++)
                    pointsFromToAnother.Add(m_originalPoints[i]);
                for (int i = 0; i <= end; i++)
                    pointsFromToAnother.Add(m_originalPoints[i]);
            }

            return pointsFromToAnother;

        }

        private bool DoLinesIntersect(Vector2 line1Start, Vector2 line1End, Vector2 line2Start, Vector2 line2End){
            
            return (CrossProduct(line1Start, line1End, line2Start) != CrossProduct(line1Start, line1End, line2End) ||
                CrossProduct(line2Start, line2End, line1Start) != CrossProduct(line2Start, line2End, line1End));

        }

        /// <summary>
        /// Twice the signed area of triangle p1, p2, p3; its sign tells which side of p1 to p2 the
        /// point p3 lies on, and zero means collinear.
        /// </summary>
        private double CrossProduct(Vector2 p1, Vector2 p2, Vector2 p3){
            
            return (p2.x-p1.x) * (p3.y-p1.y) - (p3.x-p1.x) * (p2.y-p1.y);

        }

        /// <summary>
        /// s and t are the positions where the lines meet along each segment, and both within [0,
        /// 1] means the segments meet, endpoints included. A zero denominator, from parallel or
        /// collinear segments, counts as no intersection.
        /// </summary>
        private bool FindLineIntersection(Vector2 start1, Vector2 end1, Vector2 start2, Vector2 end2){

            float denominator = (end1.x - start1.x) * (end2.y - start2.y) - (end1.y - start1.y) * (end2.x - start2.x);
            if (denominator == 0)
                return false;

            float numerator_s = (start1.y - start2.y) * (end2.x - start2.x) - (start1.x - start2.x) * (end2.y - start2.y);
            float s = numerator_s / denominator;

            float numerator_t = (start1.y - start2.y) * (end1.x - start1.x) - (start1.x - start2.x) * (end1.y - start1.y);
            float t = numerator_t / denominator;

            if ((s < 0 || s > 1) || t < 0 || t > 1)
                return false;

            return true;

        }

        /// <summary>
        /// Compares point with the line y = kx + n through both ends, within 0.001 in y.
        /// </summary>
        private bool IsPointOnLine(Vector2 lineStart, Vector2 lineEnd, Vector2 point){

            float k = (lineEnd.y - lineStart.y) / (lineEnd.x - lineStart.x);
            float n = lineStart.y - k * lineStart.x;

            if (Mathf.Abs(point.y - (k * point.x + n)) < 0.001f)
                return true;

            return false;

        }

    }

}
