/*
 * Base class for generators of Boolean-expression puzzles. Subclasses fill m_equations in
 * CreateLevels, and the default Generate picks one at random and trims it to the subclass's row
 * count.
 */
namespace Module023
{
    using System.Collections.Generic;
    using UnityEngine;

    public abstract class AbstractLevelGenerator
    {
        public const string ZERO = "0";
        public const string ONE = "1";
        public const string VAR = "V";

        protected List<EquationValues> m_equations = new List<EquationValues>();

        public AbstractLevelGenerator()
        {
            // Runs the virtual CreateLevels from the base constructor, when derived field
            // initializers have already run but derived constructor bodies have not.
            CreateLevels();
        }

        public abstract bool ShowHelperText();
        public abstract bool ContainsTableWithSolutions();
        public abstract bool HasLevelCountdown(out int countdown);
        public abstract int GetSubsetAssignmentsCount();

        protected virtual void CreateLevels()
        {
            // overridden in level generators
        }

        public virtual EquationValues Generate(int round)
        {
            // Requires m_equations to be non-empty.
            return m_equations[Random.Range(0, m_equations.Count)].CreateSubsetOfAssignments(GetSubsetAssignmentsCount());
        }
    }
}
