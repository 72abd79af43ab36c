using UnityEngine;
using System.Collections.Generic;

namespace Module024 {
	/// <summary>
	/// Abstract level generator to create the levels for the Quadratic Fun Ingame.
	/// </summary>
	public abstract class AbstractLevelGenerator {
        /// <summary>
        /// Gets the hint for this level generator.
        ///
        /// @return the hint
        /// </summary>
        public abstract string Hint();

        /// <summary>
        /// Gets the key attempts for this level.
        ///
        /// @return the attempts
        /// </summary>
        public abstract int Attempts();

        /// <summary>
        /// Generates new level.
        ///
        /// @return the created level
        /// </summary>
        protected abstract Level GenerateLevel();

        /// <summary>
        /// Return a new shuffled level.
        /// </summary>
        /// <returns> The random level. </returns>
        public Level GetRandomLevel()
        {
            // Shuffling happens here, after generation, so subclasses can add the correct answer
            // at a fixed position.
            var result = GenerateLevel();
            result.Shuffle();
            return result;
        }

        /// <summary>
        /// Generators that return false here are switched off; the base default is active.
        /// </summary>
        public virtual bool IsActive()
        {
            return true;
        }

        /// <summary>
        /// Add the specified count of false formulas to the formula collection. The false formulas will 
        /// have the same format as the given formula.
        /// </summary>
        /// <param name="formulaCollection">The formula collection.</param>
        /// <param name="formula">The formula.</param>
        /// <param name="count">The amount of false formulas to be created.</param>
        protected void AddFalseFormulasInSameFormat(List<Formula> formulaCollection, Formula formula, int count)
        {
            for (var i = 0; i < count; i++)
            {
                AddDifferent(formula.CopyAsFalseWithSameFormat, formulaCollection);
            }
        }

        /// <summary>
        /// Add the specified count of false formulas to the formula collection. The false formulas will 
        /// have a different format as the given formula.
        /// </summary>
        /// <param name="formulaCollection">The formula collection.</param>
        /// <param name="formula">The formula.</param>
        /// <param name="count">The amount of false formulas to be created.</param>
        protected void AddFalseFormulasInDifferentFormat(List<Formula> formulaCollection, Formula formula, int count)
        {
            for (var i = 0; i < count; i++)
            {
                AddDifferent(formula.CopyAsFalseWithDifferentFormat, formulaCollection);
            }
        }

        /// <summary>
        /// Add the specified count of false formulas to the formula collection. The false formulas will 
        /// have the same format as the given formula. The content in the false formula will be, like in
        /// the given formula, a number.
        /// </summary>
        /// <param name="formulaCollection">The formula collection.</param>
        /// <param name="formula">The formula.</param>
        /// <param name="count">The amount of false formulas to be created.</param>
        protected void AddFalseFormulasInSameFormatWithDistractors(List<Formula> formulaCollection, Formula formula, int count)
        {
            for (var i = 0; i < count; i++)
            {
                AddDifferent(formula.CopyAsFalseWithNumberDistractorsWithSameFormat, formulaCollection);
            }
        }

        /// <summary>
        /// Add the specified count of false formulas to the formula collection. The false formulas will 
        /// have a different format as the given formula. The content in the false formula will be, like in
        /// the given formula, a number.
        /// </summary>
        /// <param name="formulaCollection">The formula collection.</param>
        /// <param name="formula">The formula.</param>
        /// <param name="count">The amount of false formulas to be created.</param>
        protected void AddFalseFormulasInDifferentFormatWithDistractors(List<Formula> formulaCollection, Formula formula, int count)
        {
            for (var i = 0; i < count; i++)
            {
                AddDifferent(formula.CopyAsFalseWithNumberDistractorsWithDifferentFormat, formulaCollection);
            }
        }

        /// <summary>
        /// Add a new different generated formula. Checks for similarities.
        /// </summary>
        /// <param name="generateNewFormulaFunc">The generate function which generates a new formula.</param>
        /// <param name="formulaCollection">The formula collection.</param>
        protected void AddDifferent(System.Func<Formula> generateNewFormulaFunc, List<Formula> formulaCollection)
        {
            while (true)
            {
                var generatedFormula = generateNewFormulaFunc();
                if (!ContainsSameRepresentation(formulaCollection, generatedFormula))
                {
                    formulaCollection.Add(generatedFormula);
                    break;
                }
            }
        }

        private bool ContainsSameRepresentation(List<Formula> formulaCollection, Formula otherFormula)
        {
            foreach (var formula in formulaCollection)
            {
                // Duplicates are judged by their displayed representation, not by mathematical
                // equality.
                if (formula.GetRepresentation().Equals(otherFormula.GetRepresentation()))
                {
                    return true;
                }
            }
            return false;
        }
	}
}
