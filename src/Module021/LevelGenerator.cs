/*
 * Builds the level polygon patterns once in the constructor and then creates LevelData objects
 * from them on request. Learning levels come from a fixed array of three patterns picked by index,
 * while normal levels use a random pattern and a random fraction from it.
 * GameController.Instance.fractionType decides the order in which a fraction's enumerator and its
 * randomly picked denominator are passed to LevelData. Normal levels are recorded in a list that
 * WasLastLevel compares with LEVEL_COUNT and ClearLevelMemory empties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Module021
{
    public class LevelGenerator
    {
        public const int LEVEL_ATTEMPTS = 2;
        public const int LEVEL_COUNT = 5;

        private Camera m_camera;
        private List<PolygonPattern> m_possibleLevelPatterns = new List<PolygonPattern>();
        private PolygonPattern[] m_learningLevels;
        /// <summary>
        /// Normal levels returned by GenerateNewLevel since the last ClearLevelMemory; learning
        /// levels are never added here.
        /// </summary>
        private List<LevelData> m_alreadyGeneratedLevels = new List<LevelData>();

        public LevelGenerator(Camera camera)
        {
            m_camera = camera;
            // Three slots, filled below in order; LearningsLevelsCount reports this length.
            m_learningLevels = new PolygonPattern[3];
            // First level
            PolygonPattern.Builder builder = new PolygonPattern.Builder(m_camera)
                .AddPoints(0, 0, 1, 0, 2, 0, 2, 1, 2, 2, 1, 2, 1, 1, 0, 1)
                .AddFraction( 3, 1 );
            // The same builder is reused for the next pattern after each BuildAndRestart call.
            m_learningLevels[0] = builder.BuildAndRestart();

            // Second level
            builder.AddPoints(0, 0, 1, 0, 1, 1, 2, 1, 2, 2, 1, 2, 1, 3, 0, 3, 0, 2,
                -1, 2, -1, 1, 0, 1)
                .AddFraction(5, 4);
            m_learningLevels[1] = builder.BuildAndRestart();

            // Third level
            builder.AddPoints(0, 0, 1, 0, 0.5f, 0.5f, 0, 1, -0.5f, 0.5f, -1, 0)
                .AddFraction(4, 1);
            // This learning shape has the same points as the third normal pattern below, and the
            // first and second learning shapes also reappear later as normal patterns.
            m_learningLevels[2] = builder.BuildAndRestart();

            // Maps for normal levels
            builder.AddPoints(0, 0, 1, 0, 2, 0, 2, 1, 1, 1, 0, 1, 0, 2, -1, 1)
                .AddFraction(12, 6)
                .AddFraction(10, 5)
                .AddFraction(8, 4)
                .AddFraction(6, 1, 2, 3, 4, 5)
                .AddFraction(4, 2)
                .AddFraction(3, 1, 2)
                .AddFraction(2, 1);
            // Fifteen normal patterns are added in all, each with one or more fraction entries for
            // PickRandomFraction to choose from.
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());

            builder.AddPoints(0, 0, 0.5f, -0.5f, 1, 0, 1.5f, 0.5f, 1, 1, 0, 1, -0.5f, 0.5f)
                .AddFraction(7, 1, 3, 4, 6);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());

            builder.AddPoints(0, 0, 1, 0, 0.5f, 0.5f, 0, 1, -0.5f, 0.5f, -1, 0)
                .AddFraction(4, 1, 2, 3);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());

            builder.AddPoints(0, 0, 1, 0, 1, 1, 0.5f, 1.5f, 0, 1)
                .AddFraction(5, 1, 2, 3, 4);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());


            builder.AddPoints(0, 0, 1, 0, 2, 0, 2, 1, 2, 2, 1, 2, 1, 1, 0, 1)
                .AddFraction(6, 1, 2, 3, 4, 5)
                .AddFraction(3, 1, 2);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());

            builder.AddPoints(0, 0, 1, 0, 1, 1, 0, 1)
                .AddFraction(12, 6)
                .AddFraction(10, 5)
                .AddFraction(8, 4)
                .AddFraction(6, 3)
                .AddFraction(4, 2)
                .AddFraction(2, 1);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());

            builder.AddPoints(0, 0, 1, 0, 1, 1, 2, 1, 2, 2, 1, 2, 1, 3, 0, 3, 0, 2,
                -1, 2, -1, 1, 0, 1)
                .AddFraction(10, 1, 2, 5, 8, 9)
                .AddFraction(5, 1, 4);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());

            builder.AddPoints(0, 0, 1, 1, 2, 0, 3, 1, 4, 2,
                2, 2, 1, 3, 0, 2, -2, 2, -1, 1)
                .AddFraction(8, 1, 2, 3, 4, 5, 6, 7);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());

            builder.AddPoints(0, 0, 1, 0, 0, 1, 1, 2, 0, 2, -1, 1)
                .AddFraction(4, 1, 2, 3);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());

            builder.AddPoints(0, 0, 1, 0, 2, 0, 2, 1, 1.5f, 0.5f, 0.5f, 0.5f, 0.5f, 1.5f,
                -0.5f, 1.5f, -0.5f, 0.5f, -1.5f, 0.5f, -2, 1, -2, 0, -1, 0)
                .AddFraction(13,1, 2, 3, 4, 5, 8, 9, 10, 11, 12);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());

            builder.AddPoints(0, 0, 1, 1, 2, 0, 3, 1, 2, 2, 1, 3, 0, 2, -1, 3, -2, 2, -3, 1, -2, 0, -1, 1)
                .AddFraction(10, 1, 2, 3, 4, 5, 6, 7, 8, 9)
                .AddFraction(5, 1, 2, 3, 4);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());

            builder.AddPoints(0, 0, 2, 0, 1, 1, 1, 3, 0, 2, -1, 3, -1, 1, -2, 0)
                .AddFraction(6, 1, 3, 5);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());

            builder.AddPoints(0, 0, 2, 0, 1, 0.5f, 2, 1, 0, 1, -1, 1.5f, -3, 1.5f, -2, 1, -3, 0.5f, -1, 0.5f)
                .AddFraction(8, 1, 3, 4, 5, 7);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());


            builder.AddPoints(0, 0, 1, 1, 3, 1, 4, 0, 4, 2, 3, 3, 2, 2, 1, 3, 0, 2)
                .AddFraction(7, 1, 2, 3, 4, 5, 6);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());

            builder.AddPoints(0, 0, 0, 2, 2, 2, 2, 0, 4, 0, 3, 1, 3, 3, 1, 3, -1, 3, -1, 1, -2, 0)
                .AddFraction(9, 1, 2, 3, 4, 5, 6, 7, 8);
            m_possibleLevelPatterns.Add(builder.BuildAndRestart());
        }

        /// <summary>
        /// Creates a random normal level and records it, so each call moves WasLastLevel closer to
        /// true.
        /// </summary>
        public LevelData GenerateNewLevel()
        {
            LevelData level = null;

            // The loop keeps building until the new level is not found in m_alreadyGeneratedLevels
            // by List.Contains.
            while (level == null || m_alreadyGeneratedLevels.Contains(level))
            {
                // Random.Range with int bounds excludes the maximum, so any index from 0 to Count
                // − 1 can be drawn.
                PolygonPattern polygonPattern = m_possibleLevelPatterns[UnityEngine.Random.Range(0, m_possibleLevelPatterns.Count)];
                PolygonPattern.Fraction fraction = polygonPattern.PickRandomFraction();

                // For SMALLER_FRACTION the fraction's enumerator goes first and the picked
                // denominator second, while the other branch swaps them. For example, enumerator 6
                // with picked denominator 2 yields LevelData(6, 2) here and LevelData(2, 6)
                // otherwise.
                if (GameController.Instance.fractionType == GameController.FractionType.SMALLER_FRACTION)
                {
                    level = new LevelData(fraction.enumerator, fraction.PickRandomDenominator(), new PolygonData(polygonPattern.points, m_camera));
                }
                else
                {
                    level = new LevelData(fraction.PickRandomDenominator(), fraction.enumerator, new PolygonData(polygonPattern.points, m_camera));
                }
            }
            // This record is what WasLastLevel counts.
            m_alreadyGeneratedLevels.Add(level);

            return level;
        }

        /// <summary>
        /// Uses the learning pattern at the given index, which must be 0 to 2 or the array access
        /// throws. The level is not recorded, so it never counts toward WasLastLevel. The argument
        /// order follows the same fractionType rule as GenerateNewLevel.
        /// </summary>
        public LevelData GenerateLearningLevel(int level)
        {
            if (GameController.Instance.fractionType == GameController.FractionType.SMALLER_FRACTION)
            {
                PolygonPattern.Fraction fraction = m_learningLevels[level].PickRandomFraction();
                return new LevelData(fraction.enumerator, fraction.PickRandomDenominator(), new PolygonData(m_learningLevels[level].points, m_camera));
            }
            else
            {
                PolygonPattern.Fraction fraction = m_learningLevels[level].PickRandomFraction();
                return new LevelData(fraction.PickRandomDenominator(), fraction.enumerator, new PolygonData(m_learningLevels[level].points, m_camera));
            }
        }

        public int LearningsLevelsCount()
        {
            return m_learningLevels.Length;
        }

        public void ClearLevelMemory()
        {
            m_alreadyGeneratedLevels.Clear();
        }

        /// <summary>
        /// True only while exactly LEVEL_COUNT (five) normal levels have been generated since the
        /// last ClearLevelMemory.
        /// </summary>
        public bool WasLastLevel()
        {
            return m_alreadyGeneratedLevels.Count == LEVEL_COUNT;
        }
    }
}
