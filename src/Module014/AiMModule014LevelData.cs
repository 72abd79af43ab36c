/*
 * Holds equation lists as strings: fixed sets in GetLevel0a to GetLevel0e and GetLevel2, and ten
 * random expressions each in GetLevel3 and GetLevel4, built by the EquationPicker on the same
 * GameObject. Each getter clears its serialized list and refills it before returning it. The
 * returned list is always the same object, so a caller holding an earlier result sees the new
 * contents. The fixed lists come back in the same order on every call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Module014
{
    public class AiMModule014LevelData : MonoBehaviour
    {
        /// <summary>
        /// Serialized lists that the getters clear and refill; anything set on them in the
        /// inspector is replaced on the first getter call.
        /// </summary>
        public List<string> level0a;
        public List<string> level0b;
        public List<string> level0c;
        public List<string> level0d;
        public List<string> level0e;
        public List<string> level1;
        public List<string> level2;
        public List<string> level3;
        public List<string> level4;

        void Start()
        {

        }

        /// <summary>
        /// 38 two-term additions and subtractions, with parentheses around signed second terms,
        /// e.g. 3+(-6) gives -3 and 6-(+10) gives -4.
        /// </summary>
        public List<string> GetLevel0a()
        {
            level0a.Clear();

            level0a.Add("5-8");
            level0a.Add("3+(-6)");
            level0a.Add("-4-6");
            level0a.Add("-7+12");
            level0a.Add("-6+13");
            level0a.Add("-8-(-17)");
            level0a.Add("2+4");
            level0a.Add("7-(-1)");
            level0a.Add("-7-(-7)");
            level0a.Add("6-11");
            level0a.Add("-10+18");
            level0a.Add("8-13");
            level0a.Add("-5+8");
            level0a.Add("-1-(-3)");
            level0a.Add("2-(-6)");
            level0a.Add("7-14");
            level0a.Add("9-19");
            level0a.Add("6-(+10)");
            level0a.Add("-6+3");
            level0a.Add("8-(+6)");
            level0a.Add("8-(+3)");
            level0a.Add("-9+16");
            level0a.Add("8-16");
            level0a.Add("-1-(-9)");
            level0a.Add("3-8");
            level0a.Add("2+(-9)");
            level0a.Add("10-6");
            level0a.Add("-3+11");
            level0a.Add("7-15");
            level0a.Add("-4-(-4)");
            level0a.Add("6-(-2)");
            level0a.Add("4-(-3)");
            level0a.Add("-5-(-11)");
            level0a.Add("4-12");
            level0a.Add("-9-(-19)");
            level0a.Add("3-10");
            level0a.Add("4+6");
            level0a.Add("-3+13");

            return level0a;
        }

        /// <summary>
        /// Nine entries, mostly a number plus a positive number; every one of them also appears in
        /// GetLevel0a.
        /// </summary>
        public List<string> GetLevel0b()
        {
            level0b.Clear();

            level0b.Add("-7+12");
            level0b.Add("-6+13");
            level0b.Add("2+4");
            level0b.Add("-10+18");
            level0b.Add("-5+8");
            level0b.Add("-6+3");
            level0b.Add("-9+16");
            level0b.Add("-3+11");
            level0b.Add("4-(-3)");

            return level0b;
        }

        /// <summary>
        /// Five subtractions of a larger positive number, each also in GetLevel0a; every result is
        /// negative, e.g. 5-8 gives -3.
        /// </summary>
        public List<string> GetLevel0c()
        {
            level0c.Clear();

            level0c.Add("5-8");
            level0c.Add("-4-6");
            level0c.Add("6-11");
            level0c.Add("7-14");
            level0c.Add("4-12");

            return level0c;
        }

        /// <summary>
        /// Additions of a bracketed negative term, e.g. -4+(-4) gives -8.
        /// </summary>
        public List<string> GetLevel0d()
        {
            level0d.Clear();
            level0d.Add("3+(-6)");
            level0d.Add("2+(-9)");
            level0d.Add("3+(-6)");
            level0d.Add("-4+(-4)");
            return level0d;
        }

        /// <summary>
        /// Ten subtractions of a bracketed negative term, e.g. -8-(-17) gives 9 and -7-(-7) gives
        /// 0.
        /// </summary>
        public List<string> GetLevel0e()
        {
            level0e.Clear();
            level0e.Add("-8-(-17)");
            level0e.Add("7-(-1)");
            level0e.Add("-7-(-7)");
            level0e.Add("-1-(-3)");
            level0e.Add("2-(-6)");
            level0e.Add("-1-(-9)");
            level0e.Add("-4-(-4)");
            level0e.Add("6-(-2)");
            level0e.Add("-5-(-11)");
            level0e.Add("-9-(-16)");
            return level0e;
        }

        /// <summary>
        /// 22 expressions of three or four terms mixing signs and brackets, e.g. -3+(-1)+10 gives 6
        /// and -6+8-8+6 gives 0.
        /// </summary>
        public List<string> GetLevel2()
        {
            level2.Clear();

            level2.Add("-3+(-1)+10");
            level2.Add("-5-(-3)+(-7)");
            level2.Add("-5-(-14)+(-18)");
            level2.Add("-5-4+15");
            level2.Add("(-8)+(-2)-(-13)");
            level2.Add("4+(-12)+15");
            level2.Add("3+(-11)+15");
            level2.Add("-10+10+6");
            level2.Add("9-6+3");
            level2.Add("9+(-16)-(+1)");
            level2.Add("2+(-12)+18");
            level2.Add("-2-(-5)-8");
            level2.Add("(-1)-(+5)+6");
            level2.Add("-3+(-6)+18");
            level2.Add("3-(-6)-17");
            level2.Add("-6+8-8+6");
            level2.Add("-10+18-6");
            level2.Add("1+(-10)+16");
            level2.Add("-5-5+5+6");
            level2.Add("6+(-9)+3");
            level2.Add("-4-3+12");
            level2.Add("9-18+12");

            return level2;
        }

        /// <summary>
        /// Each call builds a new set from randomExpression(-10, 9), passed through
        /// modifyExpression; duplicates within the ten are not removed here.
        /// </summary>
        public List<string> GetLevel3()
        {
            level3.Clear();

            for (int i = 0; i < 10; i++)
            {
                level3.Add(GetComponent<AiMModule014EquationPicker>().modifyExpression(GetComponent<AiMModule014EquationPicker>().randomExpression(-10, 9)));
            }

            return level3;
        }

        /// <summary>
        /// Same as GetLevel3, except that the random expressions come from randomExpression(-50,
        /// 50).
        /// </summary>
        public List<string> GetLevel4()
        {
            level4.Clear();

            for (int i = 0; i < 10; i++)
            {
                level4.Add(GetComponent<AiMModule014EquationPicker>().modifyExpression(GetComponent<AiMModule014EquationPicker>().randomExpression(-50, 50)));
            }

            return level4;
        }
        void Update()
        {

        }
    }
}
