/*
 * Shows one random formula in the chart. The first list holds it plus two same-format false
 * formulas with distractors, and the second list holds its other-format copy plus two other-format
 * false formulas with distractors. IsActive is overridden to return false instead of the base
 * default of true.
 */
using UnityEngine;
using Shared021_025;

namespace Module024 {
	public class ThirdLevelGenerator : AbstractLevelGenerator {
		public ThirdLevelGenerator() {}

		public override string Hint() {
			return AiMTranslator.Translate ("HINT_LEVEL_3");
		}

		public override int Attempts() {
			return 2;
		}

        public override bool IsActive()
        {
            return false;
        }

        protected override Level GenerateLevel()
        {
			var formula = FormulaGenerator.Instance.GetRandomFormula ();
			var level = new Level ();
			level.formulasChartView.Add (formula);
			level.formulasFirstListView.Add (formula);
			level.formulasSecondListView.Add (formula.CopyWithDifferentFormat ());
			AddFalseFormulasInSameFormatWithDistractors (level.formulasFirstListView, formula, 2);
			AddFalseFormulasInDifferentFormatWithDistractors (level.formulasSecondListView, formula, 2);
			return level;
		}
	}
}
