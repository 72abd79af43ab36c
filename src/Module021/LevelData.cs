/*
 * Holder for a generated level's two fraction values, its polygon and a settable attempt counter.
 */
namespace Module021
{
    public class LevelData
    {
        public LevelData(int _enumerator, int _denominator, PolygonData _polygon)
        {
            enumerator = _enumerator;
            denominator = _denominator;
            polygon = _polygon;
        }

        public int attempts { get; set; }
        public float enumerator { get; private set; }
        public float denominator { get; private set; }
        public PolygonData polygon { get; private set; }

        public bool IsGoodAndCutOffPartSame()
        {
            // True when one value is exactly half the other, e.g. 3 and 6 give 3 / 6 = 0.5. The
            // values are stored as floats, so the division is not truncated.
            return denominator / enumerator == 0.5f || enumerator / denominator == 0.5f;
        }
    }
}
