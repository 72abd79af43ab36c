/*
 * Pairs a Boolean expression with its variables and a list of table rows. Each row has one cell
 * per variable plus a final result cell, holding a fixed 0, a fixed 1, or an open cell written
 * "V". The Variable objects are the same ones inside the expression, so setting their value fields
 * changes what Evaluate returns. Counting works on the first row only: it branches over every open
 * variable cell and checks the result cell. Generators use this count to accept or reject a random
 * puzzle.
 */
namespace Module023
{
    using System;
    using System.Collections.Generic;

    using Shared021_025;

    public class EquationValues
    {
        private Variable[] m_variables;
        /// <summary>
        /// Rows are stored as array references, and CreateSubsetOfAssignments hands these same
        /// arrays to the new instance.
        /// </summary>
        private List<ValueType[]> m_valueAssignment = new List<ValueType[]>();
        private IBoolOperation m_equation;

        public EquationValues(IBoolOperation equation, params Variable[] variables)
        {
            m_variables = variables;
            m_equation = equation;
        }

        public Variable[] variables
        {
            get
            {
                return m_variables;
            }
        }

        public List<ValueType[]> valueAssignments
        {
            get
            {
                return m_valueAssignment;
            }
        }

        public IBoolOperation equation
        {
            get
            {
                return m_equation;
            }
        }

        public EquationValues CopyWithoutAssignments()
        {
            return new EquationValues(m_equation, m_variables);
        }

        /// <summary>
        /// Counts solutions of the first row only, and throws if no row has been added. Each fixed
        /// column's variable first takes its 0 or 1.
        /// </summary>
        public int GetAllSolutions()
        {
            for (int i = 0; i < m_variables.Length; i++)
                if (m_valueAssignment[0][i] != ValueType.VARIABLE) m_variables[i].value = m_valueAssignment[0][i] == ValueType.CONSTANT_ONE;
            // For example, the row V,V,V,0 over A, B, C counts how many of the 8 combinations make
            // the expression false.
            return GetAllSolutions(0);
        }

        public int GetAllSolutions(int value) 
        {
            if (value == m_valueAssignment[0].Length)
            {
                return GetSolutionSetResult();
            }

            // Only the first open cell at or after value branches: it is set true and then false,
            // and each branch carries on past it, so k open cells give 2^k leaves.
            for (int i = value; i < m_variables.Length; i++)
            {
                if (m_valueAssignment[0][i] == ValueType.VARIABLE)
                {
                    m_variables[i].value = true;
                    int first = GetAllSolutions(i + 1);
                    m_variables[i].value = false;
                    int second = GetAllSolutions(i + 1);

                    return second + first;
                }
            }

            // Reached once no open variable cell remains from value onward, at which point the
            // current assignment is scored.
            return GetSolutionSetResult();
        }

        private int GetSolutionSetResult()
        {
            // An open result cell accepts either outcome, so every leaf scores 1. Otherwise a leaf
            // scores 1 when the expression matches the fixed result.
            if (m_valueAssignment[0][m_valueAssignment[0].Length - 1] == ValueType.VARIABLE)
            {
                return ( m_equation.Evaluate() ? 1 : 0 ) + ( m_equation.Evaluate() ? 0 : 1 );
            }

            return m_equation.Evaluate() == ( m_valueAssignment[0][m_valueAssignment[0].Length - 1] == ValueType.CONSTANT_ONE) ? 1 : 0;
        }

        public bool ContainsAssignment(string[] assignement)
        {
            // A row matches only when every one of its cells equals the translated input.
            var values = TranslateAssignment(assignement);
            foreach (var val in m_valueAssignment) {
                bool isOk = true;
                for (int i = 0; i < val.Length; i++)
                {
                    if (values[i] != val[i])
                    {
                        isOk = false;
                    }
                }

                if (isOk)
                {
                    return true;
                }
            }
            return false;
        }

        public EquationValues AddValueAssignments(params string[] assignement)
        {
            AddValueAssignments(TranslateAssignment(assignement));
            return this;
        }

        public EquationValues CreateSubsetOfAssignments(int numberOfRows)
        {
            // Reorders this instance's rows, then copies the first numberOfRows into a new
            // instance over the same expression and variables. Asking for more rows than exist
            // throws.
            m_valueAssignment.Shuffle();
            var res = new EquationValues(m_equation, m_variables);
            for (int i = 0; i < numberOfRows; i++)
            {
                res.AddValueAssignments(m_valueAssignment[i]);
            }

            return res;
        }

        private ValueType[] TranslateAssignment(string[] assignement)
        {
            var items = new ValueType[assignement.Length];

            for (int i = 0; i < assignement.Length; i++)
            {
                switch (assignement[i])
                {
                    case AbstractLevelGenerator.ZERO:
                        items[i] = ValueType.CONSTANT_ZERO;
                        break;
                    case AbstractLevelGenerator.ONE:
                        items[i] = ValueType.CONSTANT_ONE;
                        break;
                    case AbstractLevelGenerator.VAR:
                        items[i] = ValueType.VARIABLE;
                        break;
                    default:
                        // Any cell other than "0", "1" or "V" is rejected.
                        throw new ArgumentException("Values can be only '0', '1', 'V'. Try to add value: " + assignement[i]);
                }
            }

            return items;
        }

        private EquationValues AddValueAssignments(ValueType[] assignement)
        {
            m_valueAssignment.Add(assignement);
            return this;
        }

        /// <summary>
        /// The three cell kinds are fixed false, fixed true, and left open.
        /// </summary>
        public enum ValueType
        {
            CONSTANT_ZERO,
            CONSTANT_ONE,
            VARIABLE
        }
    }
}
