using System.Collections.Generic;
using Shared021_025;

namespace Module024
{
    public class Level
    {
        /// <summary>
        /// The formulas which should be displayed in the formula chart view.
        /// </summary>
        public List<Formula> formulasChartView = new List<Formula>();

        /// <summary>
        /// The formulas which should be displayed in the first formula list view.
        /// </summary>
        public List<Formula> formulasFirstListView = new List<Formula>();

        /// <summary>
        /// The formulas which should be displayed in the second formula list view.
        /// </summary>
        public List<Formula> formulasSecondListView = new List<Formula>();

        /// <summary>
        /// When false, a match must take its two items from different sources.
        /// </summary>
        public bool canSelectTwoElementsFromOneSource = true;

        /// <summary>
        /// Shuffles the content of all formula lists.
        /// </summary>
        public void Shuffle()
        {
            // The chart view is left in insertion order; only the two list views are shuffled.
            formulasFirstListView.Shuffle();
            formulasSecondListView.Shuffle();
        }
    }
}
