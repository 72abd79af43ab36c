/*
 * A pattern pairs corner points with possible fractions, each an enumerator with several
 * denominators, and hands out random picks of both. Builder converts screen-space coordinate pairs
 * to world points through its camera. BuildAndRestart then produces the pattern and clears the
 * builder for the next one.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Module021
{

    public class PolygonPattern
    {
        private PolygonPattern.Fraction[] m_possibleFractions;

        public PolygonPattern(Fraction[] _fractions, Vector2[] _points){
            m_possibleFractions = _fractions;
            points = _points;
        }

        public Vector2[] points
        {
            get;
            private set;
        }

        /// <summary>
        /// Integer Random.Range excludes its upper bound, so each index from 0 to Length-1 can be
        /// picked.
        /// </summary>
        public PolygonPattern.Fraction PickRandomFraction(){
            return m_possibleFractions[UnityEngine.Random.Range(0, m_possibleFractions.Length)];
        }

        public class Fraction
        {

            private int[] m_denominators;

            public Fraction(int _enumerator, params int[] _denominators){
                enumerator = _enumerator;
                m_denominators = _denominators;
            }

            public int enumerator
            {
                get;
                private set;
            }

            public int PickRandomDenominator()
            {
                return m_denominators[UnityEngine.Random.Range(0, m_denominators.Length)];
            }

        }

        public class Builder
        {

            private List<Fraction> m_fractions = new List<Fraction>();
            private Vector2[] m_points;

            private Camera m_camera;

            public Builder(Camera camera){
                m_camera = camera;
            }

            public Builder AddFraction(int enumerator, params int[] denominators){
                m_fractions.Add(new Fraction(enumerator, denominators));
                return this;
            }

            /// <summary>
            /// Takes flat x, y pairs; at least six values, three corners, and an even count are
            /// required, e.g. 8 values give 4 points. A second call replaces the earlier points.
            /// </summary>
            public Builder AddPoints(params float[] points)
            {

                if (points.Length < 6 || points.Length % 2 != 0)
                {
                    throw new ArgumentException("Points are not defined right");
                }

                m_points = new Vector2[points.Length / 2];

                for (int i = 0; i < (points.Length); i+=2){
                    
                    float x = points[i];
                    float y = points[i+1];
 
                    // The Vector2 becomes a Vector3 with z 0 before the camera conversion.
                    m_points[i/2] = m_camera.ScreenToWorldPoint(new Vector2(x,y));

                }

                return this;

            }

            /// <summary>
            /// Both checks run before building; clearing afterwards keeps earlier fractions and
            /// points out of the builder's next pattern, while this pattern holds the list's
            /// ToArray copy.
            /// </summary>
            public PolygonPattern BuildAndRestart(){

                if (m_fractions.Count == 0){
                    throw new ArgumentException("Must me set at least one possible fraction");
                }

                if (m_points == null){
                    throw new ArgumentException("PolygonPattern doesn't have any defined points");
                }

                PolygonPattern polygonPattern = new PolygonPattern(m_fractions.ToArray(), m_points);
                m_fractions.Clear();
                m_points = null;

                return polygonPattern;

            }

        }

    }
}
