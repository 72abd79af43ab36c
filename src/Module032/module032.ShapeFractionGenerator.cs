/*
 * Collects a shape definition through chained calls. AddPosition appends triangle positions
 * carrying zero to three sides. AddFractions registers a per-level generator that later supplies
 * random corresponding and draw fractions. Every builder method returns the same instance, so a
 * whole shape can be declared in one expression.
 */
using System.Collections.Generic;
using System;

namespace Module032
{
    public class ShapeFractionGenerator
    {
        public bool requireEvenTriangleNetwork;
        public List<TrianglePosition> positions = new List<TrianglePosition>();

        /// <summary>
        /// Holds one fraction generator per level; AddFractions overwrites any generator already
        /// registered for that level.
        /// </summary>
        Dictionary<LevelGenerator.Level, AbstractLeveFractionsGenerator> m_levelFractions = new Dictionary<LevelGenerator.Level, AbstractLeveFractionsGenerator>();

        public ShapeFractionGenerator(bool evenTriangleNetwork)
        {
            requireEvenTriangleNetwork = evenTriangleNetwork;
        }

        public void GetRandomFractions(LevelGenerator.Level level, out Fraction corresponding, out Fraction draw)
        {
            // A level with no registered generator throws ArgumentException, with the level's name
            // in the message, instead of producing fractions.
            if (!m_levelFractions.ContainsKey(level))
            {
                throw new ArgumentException(string.Empty + level + " is not implemented");
            }
            m_levelFractions[level].GetRandom(out corresponding, out draw);
        }

        public ShapeFractionGenerator AddFractions(LevelGenerator.Level level, AbstractLeveFractionsGenerator generator)
        {
            m_levelFractions[level] = generator;
            return this;
        }
        public ShapeFractionGenerator AddPosition(int x, int y)
        {
            positions.Add(new TrianglePosition(x, y));
            return this;
        }

        public ShapeFractionGenerator AddPosition(int x, int y, Side side)
        {
            positions.Add(new TrianglePosition(x, y, side));
            return this;
        }

        public ShapeFractionGenerator AddPosition(int x, int y, Side firstSide, Side secondSide)
        {
            positions.Add(new TrianglePosition(x, y, firstSide, secondSide));
            return this;
        }

        public ShapeFractionGenerator AddPosition(int x, int y, Side firstSide, Side secondSide, Side thirdSide)
        {
            positions.Add(new TrianglePosition(x, y, firstSide, secondSide, thirdSide));
            return this;
        }
    }
}
