/*
 * Holds the four coefficients of y = a·sin(b·x + c) + d, or the cosine form depending on the game
 * mode, and scores how closely two such curves match. Each curve is boxed in a rectangle one
 * period wide and peak-to-trough tall. The box's x centre is c wrapped into a single period, and
 * its y centre comes from d. Its width is found by sampling the curve until it completes a full
 * rise and fall. GetPercentageOfEquation compares two boxes by their overlapping area, while reset
 * and lock calls go straight to the four ChangableValue objects.
 */
namespace Module022
{
    using UnityEngine;

    public class SinusEquation
    {
        public SinusEquation()
        {
            // The default coefficients give the plain curve a = 1, b = 1, c = 0, d = 0.
            this.a = new ChangableValue("a", 1f, new[] { new Fraction(string.Empty, 1) });
            this.b = new ChangableValue("b", 1f, new[] { new Fraction(string.Empty, 1) });
            this.c = new ChangableValue("c", 0, new[] { new Fraction(string.Empty, 0) });
            this.d = new ChangableValue("d", 0, new[] { new Fraction(string.Empty, 0) });
        }

        public SinusEquation(ChangableValue a, ChangableValue b, ChangableValue c, ChangableValue d)
        {
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
        }

        public ChangableValue a { get; private set; }
        public ChangableValue b { get; private set; }
        public ChangableValue c { get; private set; }
        public ChangableValue d { get; private set; }

        public void ResetToDefault()
        {
            a.Reset();
            b.Reset();
            c.Reset();
            d.Reset();
        }

        public void SetLock(bool isLocked)
        {
            a.isLocked = isLocked;
            b.isLocked = isLocked;
            c.isLocked = isLocked;
            d.isLocked = isLocked;
        }

        public int GetPercentageOfEquation(SinusEquation otherEquation)
        {
            Rect rectangleOne = GetOnePeriodRectangle();
            Rect rectangleTwo = otherEquation.GetOnePeriodRectangle();

            // Overlap area is overlap width times overlap height, each clamped at 0, so boxes that
            // do not touch give 0.
            float intersectionPoint = Mathf.Max(0, Mathf.Min(rectangleOne.xMax, rectangleTwo.xMax) - Mathf.Max(rectangleOne.xMin, rectangleTwo.xMin)) * Mathf.Max(0, Mathf.Min(rectangleOne.yMax, rectangleTwo.yMax) - Mathf.Max(rectangleOne.yMin, rectangleTwo.yMin));

            // Twice the overlap over the summed areas gives 1 for identical boxes. For example,
            // two 2×2 boxes offset by 1 in x overlap by 1×2 = 2, giving 4 / 8 = 0.5, which becomes
            // 50.
            float rate = (2 * intersectionPoint) / ((rectangleOne.size.x * rectangleOne.size.y) + (rectangleTwo.size.x * rectangleTwo.size.y));
            int rounded = (int)(rate * 100);

            // The cast truncates, so near-identical boxes that land on 98 or 99 are reported as a
            // full match.
            if (rounded == 99 || rounded == 98)
            {
                rounded = 100;
            }

            return rounded;
        }

        private float SinusEquationYValue(float x, float a, float b, float c, float d)
        {
            // The COSINUS mode picks cosine, and any other mode uses sine.
            if (GameController.Instance.mode == GameController.GoniometryMode.COSINUS)
            {
                return a * Mathf.Cos(x * b + c) + d;
            }

            return a * Mathf.Sin(x * b + c) + d;
        }

        //Start to create RECTANGLE
        public Rect GetOnePeriodRectangle()
        {
            // Wraps c into [-period/2, period/2]. For example, c = 7 with b = 1 (period about
            // 6.283) becomes about 0.717.
            var xPosition = c.value;
            var period = Mathf.Abs(2 * Mathf.PI / b.value);
            while (xPosition < -0.5f * period)
            {
                xPosition += period;
            }

            while (xPosition > 0.5f * period)
            {
                xPosition -= period;
            }

            // Both rectangles get the same shift of 100 on each axis, which leaves their overlap
            // unchanged.
            xPosition += 100f;

            var yPosition = d.value / 1.5f + 100f;

            var xWidth = GetWidthOfOnePeriod();
            // The height spans peak to trough, which is 2|a|.
            var yWidth = Mathf.Abs(a.value) * 2f;
            return new Rect(xPosition - xWidth / 2f, yPosition - yWidth / 2f, xWidth, yWidth);
        }

        private float GetWidthOfOnePeriod()
        {
            // The starting height and the slope over the first 0.1 step set the reference that the
            // loop must return to.
            var height = SinusEquationYValue(0f, a.value, b.value, c.value, d.value);
            var verySmallChange = SinusEquationYValue(0.1f, a.value, b.value, c.value, d.value);

            var isIncreasing = true;
            if (height > verySmallChange)
            {
                isIncreasing = false;
            }

            var isCurrentlyIncreasing = isIncreasing;
            var changed = false;
            // Walks x in 0.1 steps up to 100. Once the slope has flipped at least once and runs in
            // its starting direction again, the first sample past the starting height ends the
            // period. For sin x (height 0, rising), the slope turns down near 1.6 and up again
            // near 4.7, and sin first exceeds 0 at about 6.3, close to 2π.
            for (float x = 0f; x < 100f; x += 0.1f)
            {
                var y = SinusEquationYValue(x, a.value, b.value, c.value, d.value);
                var yy = SinusEquationYValue(x + 0.1f, a.value, b.value, c.value, d.value);

                if (changed && isCurrentlyIncreasing == isIncreasing)
                {
                    if (isIncreasing && height < y)
                    {
                        return x;
                    }

                    if (!isIncreasing && height > y)
                    {
                        return x;
                    }
                }
                
                if (isCurrentlyIncreasing)
                {
                    if (y > yy)
                    {
                        isCurrentlyIncreasing = false;
                        changed = true;
                    }
                }
                else
                {
                    if (y < yy)
                    {
                        isCurrentlyIncreasing = true;
                        changed = true;
                    }
                }
            }

            // A flat curve (a = 0) never changes direction, so the width is 0, as it is for any
            // curve that does not finish its rise and fall before x reaches 100.
            return 0f;
        }
    }
}
