/*
 * Loads levels from the text asset on GameController through the AbstractLevelManager base, one
 * LevelData per line. Instance lazily creates the single manager and calls SetLevelData on first
 * access, so GameController.Instance must already be set by then. Each line holds space-separated
 * integers: a numerator, a denominator, then x and y screen coordinates. These coordinates are
 * turned into world points with the camera on the GameController object. A malformed line throws
 * an exception naming its zero-based line index.
 */
using Module021;
using Shared021_025;
using System;
using UnityEngine;

namespace Module021
{
    public class LevelManager : AbstractLevelManager<LevelManager.LevelData>
    {
        private static LevelManager m_instance;

        /// <summary>
        /// Private, so the only instance is the one Instance creates.
        /// </summary>
        private LevelManager() { }

        /// <summary>
        /// Singleton instance of the level manager.
        /// </summary>
        public static LevelManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new LevelManager();
                    m_instance.SetLevelData();
                }
                return m_instance;
            }
        }

        protected override LevelData[] PrepareLevelData()
        {
            // Every line becomes a level; trailing line breaks are dropped first so the file's
            // final newline does not produce an empty line.
            string[] lines = GameController.Instance.levelFile.text.TrimEnd('\r', '\n').Split('\n');
            LevelData[] array = new LevelData[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                array[i] = CreateLevelFromLine(lines[i], i);
            }
            return array;
        }

        protected override AiMIModule GetModule()
        {
            return GameController.Instance;
        }

        private LevelData CreateLevelFromLine(string line, int level)
        {
            string[] data = line.Split(' ');
            // Eight tokens is the minimum: the numerator, the denominator and three x y pairs. An
            // odd count would leave an x without its y.
            if (data.Length < 8 || data.Length % 2 != 0)
            {
                throw new System.Exception("Badly defined data input on line " + level + " : " + data);
            }

            int numerator;
            if (!int.TryParse(data[0], out numerator))
            {
                throw new System.Exception("Badly defined numerator on line " + level + " : " + data[0]);
            }
            
            int denominator;
            if (!int.TryParse(data[1], out denominator))
            {
                throw new System.Exception("Badly defined denominator on line " + level + " : " + data[1]);
            }

            Camera mainCamera = GameController.Instance.GetComponent<Camera>();
            // For example, "1 2 0 0 100 0 0 100" has 8 tokens and gives (8 − 2) / 2 = 3 points.
            Vector2[] points = new Vector2[(data.Length - 2) / 2];
#pragma warning disable RECS0025
            // Token i is x and token i + 1 is y, and i / 2 − 1 maps i = 2, 4, 6 to points 0, 1, 2.
            // A trailing '\r' left on the last token by Windows line endings still parses, since
            // int.TryParse allows trailing white space.
            for (int i = 2; i < data.Length; i += 2)
            {
                float x = TryParse(data[i]);
                float y = TryParse(data[i+1]);
                // Passing a Vector2 gives the screen point z = 0 for the conversion.
                points[i / 2 - 1] = mainCamera.ScreenToWorldPoint(new Vector2(x, y));
            }
#pragma warning restore
            // The zero-based line index becomes the level number.
            return new LevelData(level, numerator, denominator, new PolygonData(points, mainCamera));
        }

        /// <summary>
        /// Coordinates must be whole numbers; a token such as "1.5" throws.
        /// </summary>
        private int TryParse(string stringNumber)
        {
            int number;
            if (!int.TryParse(stringNumber, out number))
            {
                throw new Exception("Badly defined point data: " + stringNumber);
            }
            return number;
        }

        /// <summary>
        /// Holds one parsed line; the fraction values are read as ints but stored as floats.
        /// </summary>
        public class LevelData
        {
            public LevelData(int _level, int _numerator, int _denominator, PolygonData _polygon)
            {
                level = _level;
                numerator = _numerator;
                denominator = _denominator;
                polygon = _polygon;
            }

            public int level { get; private set; }
            public float numerator { get; private set; }
            public float denominator { get; private set; }
            public PolygonData polygon { get; private set; }
        }
    }
}
