/*
 * Returns the base equation held by the SinusGenerator instance.
 */
namespace Module022
{
    using Shared021_025;

    public class SinusRangeGenerator 
    {
        public static SinusEquation Generate()
        {
            return SinusGenerator.Instance.baseEquation;
        }
    }
}
