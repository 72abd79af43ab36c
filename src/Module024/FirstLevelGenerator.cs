/*
 * Builds a level with one random formula in the first list. The second list holds that formula in
 * its other format plus two false formulas in the other format, each kept distinct by
 * representation.
 */
using UnityEngine;
using Shared021_025;

namespace Module024 {
	public class FirstLevelGenerator : AbstractLevelGenerator {
        public FirstLevelGenerator() {}

        public override string Hint() {
			return AiMTranslator.Translate ("HINT_LEVEL_1");
		}

        public override int Attempts() {
			return 2;
		}

        protected override Level GenerateLevel() {
			var formula = FormulaGenerator.Instance.GetRandomFormula ();

			Level level = new Level ();
			level.formulasFirstListView.Add (formula);
			level.formulasSecondListView.Add (formula.CopyWithDifferentFormat ());
			AddFalseFormulasInDifferentFormat (level.formulasSecondListView, formula, 2);

			return level;
		}
	}
}
