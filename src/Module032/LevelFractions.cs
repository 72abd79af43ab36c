/*
 * Generators that produce a pair of fractions, corresponding and draw, through a shared GetRandom
 * contract. The first fixes corresponding at 1/1 and draws a random numerator over a fixed
 * denominator. The second fixes draw at 1/1 and randomizes the corresponding denominator. The
 * third builds draw by scaling a random corresponding fraction. Unity's integer Random.Range
 * excludes its upper bound throughout.
 */
using UnityEngine;

namespace Module032
{
	public abstract class AbstractLeveFractionsGenerator
	{
		public abstract void GetRandom (out Fraction corresponding, out Fraction draw);
	}

	public class FirstLevelFractions : AbstractLeveFractionsGenerator
	{
		private int m_drawEnumeratorRange;
	    private int m_denominator;
		
		public FirstLevelFractions (int enumeratorRange, int denominator)
		{
			m_drawEnumeratorRange = enumeratorRange;
	        m_denominator = denominator;
		}
		
		public override void GetRandom (out Fraction corresponding, out Fraction draw)
		{		    
			corresponding = new Fraction (1, 1);
			// With a range of 5 and a denominator of 4, draw is one of 1/4 to 4/4.
			int random = Random.Range (1, m_drawEnumeratorRange);
			draw = new Fraction(random, m_denominator); 
		}
	}

	public class SecondLevelGenerator : AbstractLeveFractionsGenerator
	{
        private int m_correspondingDenominatorRange;
	    private int m_enumerator;

        public SecondLevelGenerator(int denominatorRange, int enumerator)
        {
            m_correspondingDenominatorRange = denominatorRange;
	        m_enumerator = enumerator;
        }

		public override void GetRandom (out Fraction corresponding, out Fraction draw)
		{
			int denominator = Random.Range (1, m_correspondingDenominatorRange);
			corresponding = new Fraction (m_enumerator, denominator);
			draw = new Fraction (1, 1);
		}
	}

    public class ThirdLevelGenerator : AbstractLeveFractionsGenerator
    {
        private int m_aMultiplier;
		private int[] m_bMultipliers;
	    
        public ThirdLevelGenerator (int aMultiplier, int[] bMultipliers)
        {
            m_aMultiplier = aMultiplier;
			m_bMultipliers = bMultipliers;
        }

        public override void GetRandom(out Fraction corresponding, out Fraction draw)
        {
            corresponding = this.createCorrepsondingFraction();
			int randomB = this.m_bMultipliers[Random.Range (0, this.m_bMultipliers.Length)];
			// Example: b of 2 and a multiplier of 1 give 12 / 2 = 6, so a is 1 to 5 and draw is
			// numerator × a over denominator × 2. The integer division happens before RoundToInt.
			int randomA = this.generateA (randomB);
			draw = Fraction.basedFraction(corresponding.enumerator * randomA, corresponding.denominator * randomB);
            // draw is built from the raw corresponding parts before corresponding itself is passed
            // through basedFraction.
            corresponding = Fraction.basedFraction(corresponding.enumerator, corresponding.denominator);                                    
        }
        
        private Fraction createCorrepsondingFraction()
        {
            int denominator = Random.Range (1, 13);
            int enumerator = Random.Range (1, 13);
            return new Fraction(enumerator, denominator);
        }

        private int generateA(int to) {
			return Random.Range (1, Mathf.RoundToInt (12 / (to * this.m_aMultiplier)));
        }        
    }

}
