/*
 * Converts a random formula to its other format and shows it in the chart and the first list, next
 * to two same-format false formulas with number distractors. Selecting two elements from one
 * source is disallowed.
 */
using UnityEngine;
using Shared021_025;

namespace Module024 {
	public class SecondLevelGenerator : AbstractLevelGenerator {
		public SecondLevelGenerator() {}

		public override string Hint() {
			return AiMTranslator.Translate ("HINT_LEVEL_2");
		}

		public override int Attempts() {
			return 2;
		}

        protected override Level GenerateLevel()
        {
			var formula = FormulaGenerator.Instance.GetRandomFormula ().CopyWithDifferentFormat ();
			var level = new Level ();
			level.formulasChartView.Add (formula);
			level.formulasFirstListView.Add (formula);
			AddFalseFormulasInSameFormatWithDistractors (level.formulasFirstListView, formula, 2);
			level.canSelectTwoElementsFromOneSource = false;
			return level;
		}
	}
}
