/*
 * Draws five formulas, passing the earlier ones to each later draw, and keeps only the first true;
 * the other four are replaced by false copies. One of two random layouts fills the chart view, and
 * a pool of six formulas is shuffled and dealt at random into the two list views, three each.
 */
using UnityEngine;
using Shared021_025;
using System.Collections.Generic;

namespace Module024 {
    public class FourthLevelGenerator : AbstractLevelGenerator {
        public FourthLevelGenerator() {}

        public override string Hint() {
            return AiMTranslator.Translate("HINT_LEVEL_4");
        }

        public override int Attempts() {
            return 3;
        }

        protected override Level GenerateLevel() {
            var firstFormula = FormulaGenerator.Instance.GetRandomFormula();
            var firstFormulaDiffFormat = firstFormula.CopyWithDifferentFormat(); // needs to be here so generator is in sync

            var secondFormula = FormulaGenerator.Instance.GetRandomFormula(firstFormula);
            secondFormula = secondFormula.CopyAsFalseWithSameFormat();
            secondFormula.ShowAsFalseFormula();

            var thirdFormula = FormulaGenerator.Instance.GetRandomFormula(firstFormula, secondFormula);
            thirdFormula = thirdFormula.CopyAsFalseWithNumberDistractorsWithSameFormat();
            thirdFormula.ShowAsFalseFormula();

            var fourthFormula = FormulaGenerator.Instance.GetRandomFormula(firstFormula, secondFormula, thirdFormula);
            fourthFormula = fourthFormula.CopyAsFalseWithNumberDistractorsWithDifferentFormat();
            fourthFormula.ShowAsFalseFormula();

            var fifthFormula = FormulaGenerator.Instance.GetRandomFormula(firstFormula, secondFormula, thirdFormula, fourthFormula);
            fifthFormula = fifthFormula .CopyAsFalseWithNumberDistractorsWithDifferentFormat();
            fifthFormula.ShowAsFalseFormula();

            var level = new Level();

            List<Formula> allFormulasForWord = new List<Formula>();

            // The int overload of Random.Range excludes its upper bound, so this yields 0 or 1
            // with equal odds. In this layout the chart gets the true formula and one false
            // formula, and the pool gets a fresh false copy of a different false formula as its
            // sixth entry.
            if (UnityEngine.Random.Range(0,2) == 0) {
                allFormulasForWord.Add(secondFormula);
                allFormulasForWord.Add(thirdFormula);
                allFormulasForWord.Add(fourthFormula);
                allFormulasForWord.Add(fifthFormula);
                allFormulasForWord.Add(firstFormula);

                level.formulasChartView.Add(firstFormula);
                // Values run 0 to 3, and default covers 3. The false formulas are paired: for
                // example, 0 puts the second in the chart and adds a false copy of the third to
                // the pool.
                switch (UnityEngine.Random.Range(0, 4)) {
                    case 0:
                        level.formulasChartView.Add(secondFormula);
                        allFormulasForWord.Add(thirdFormula.CopyAsFalseWithSameFormat());
                        break;
                    case 1:
                        level.formulasChartView.Add(thirdFormula);
                        allFormulasForWord.Add(secondFormula.CopyAsFalseWithSameFormat());
                        break;
                    case 2:
                        level.formulasChartView.Add(fourthFormula);
                        allFormulasForWord.Add(fifthFormula.CopyAsFalseWithSameFormat());
                        break;
                    default:
                        level.formulasChartView.Add(fifthFormula);
                        allFormulasForWord.Add(fourthFormula.CopyAsFalseWithSameFormat());
                        break;
                }    
            } else {
                // Here the chart gets only false formulas, and the pool's sixth entry is the true
                // formula again in its other format.
                allFormulasForWord.Add(secondFormula);
                allFormulasForWord.Add(thirdFormula);
                allFormulasForWord.Add(fourthFormula);
                allFormulasForWord.Add(fifthFormula);
                allFormulasForWord.Add(firstFormula);
                allFormulasForWord.Add(firstFormulaDiffFormat);

                switch (UnityEngine.Random.Range(0, 4)) {
                    case 0:
                        level.formulasChartView.Add(secondFormula);
                        level.formulasChartView.Add(thirdFormula);
                        break;
                    case 1:
                        level.formulasChartView.Add(thirdFormula);
                        level.formulasChartView.Add(fourthFormula);
                        break;
                    case 2:
                        level.formulasChartView.Add(fourthFormula);
                        level.formulasChartView.Add(fifthFormula);
                        break;
                    default:
                        level.formulasChartView.Add(secondFormula);
                        level.formulasChartView.Add(fifthFormula);
                        break;
                } 
            }

            // Each branch leaves exactly six formulas in the pool, matching the two capacities of
            // three, so both lists end full. A larger pool would leave the helper with no list
            // that has room.
            allFormulasForWord.Shuffle();
            List<Formula>[] formulaLists = { level.formulasFirstListView, level.formulasSecondListView };
            int[] capacities = { 3, 3 };
            foreach(Formula formula in allFormulasForWord) {
                AddToRandomListWhichIsNotFull(formulaLists, capacities, formula);
            }

            return level;
        }

        /// <summary>
        /// Picks a list index at random. If that list has reached its capacity, the method calls
        /// itself for a new pick, so it returns only once it has added the formula to a list with
        /// room. Arrays of different lengths throw ArgumentException before any pick.
        /// </summary>
        private void AddToRandomListWhichIsNotFull(List<Formula>[] lists, int[] capacities, Formula formula) {
            if (lists.Length != capacities.Length) {
                throw new System.ArgumentException("List and Cpacities should have same size");
            }
            int randomIndex = Random.Range(0, lists.Length);
            if (lists[randomIndex].Count >= capacities[randomIndex]) {
                AddToRandomListWhichIsNotFull(lists, capacities, formula);
            } else {
                lists[randomIndex].Add(formula);
            }
        }
	}
}
