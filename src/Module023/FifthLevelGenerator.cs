/*
 * Builds one random three-variable puzzle per call: (A op B) combined with either C or (C op X),
 * where X is a random one of A, B or C. The single row leaves A, B and C open and fixes the result
 * to a random 0 or 1. The expression is rebuilt until exactly 4 of the 8 combinations give that
 * result. The level shows helper text and a solutions table, with a countdown of 180 and 10 rows.
 */
namespace Module023
{
    using UnityEngine;

    public class FifthLevelGenerator : ThirdLevelGenerator
    {
        private Variable A = new Variable("A");
        private Variable B = new Variable("B");
        private Variable C = new Variable("C");

        public override bool ShowHelperText()
        {
            return true;
        }

        public override bool ContainsTableWithSolutions()
        {
            return true;
        }

        public override bool HasLevelCountdown(out int countdown)
        {
            countdown = 180;
            return true;
        }

        public override int GetSubsetAssignmentsCount()
        {
            return 10;
        }

        public override EquationValues Generate(int round)
        {
            IBoolOperation firstDefault = CreateRandomEquation(A, B);
            firstDefault.AddParentheses();

            IBoolOperation firstLeft;

            if (Random.Range(0, 2) == 1)
            {
                firstLeft = CreateRandomEquation(C, PickRandomVariable());
                firstLeft.AddParentheses();
            }
            else 
            {
                // A bare variable is left without parentheses because Variable.AddParentheses
                // throws.
                firstLeft = C;
            }

            IBoolOperation firstAll = CreateRandomEquation(firstDefault, firstLeft);
            EquationValues eq = new EquationValues(firstAll, A, B, C);

            eq.AddValueAssignments(
                new[] { "V", "V", "V", Random.Range(0, 2) == 0 ? ZERO : ONE });

            // Calls itself again until the count is 4, so the fixed result holds for exactly half
            // of the truth table.
            if (eq.GetAllSolutions() != 4)
            {
                return this.Generate(round);
            }

            return eq;
        }

        /// <summary>
        /// Parenthesises the left operand, pairs the expression with one row over A, B and C, and
        /// stores it in the base list used by the default Generate.
        /// </summary>
        private void CreateEquation(BaseOperation equation, params string[] values)
        {
            equation.m_leftOperand.AddParentheses();
            EquationValues eq = new EquationValues(equation, A, B, C);
            eq.AddValueAssignments(values);
            m_equations.Add(eq);
        }

        private IBoolOperation CreateRandomEquation(IBoolOperation left, IBoolOperation right)
        {
            // Each operand gets a Not with a 1-in-5 chance, and since Not wraps only the operands,
            // callers parenthesise the returned operator node itself.
            left = AddRandomNegation(left);
            right = AddRandomNegation(right);

            switch (Random.Range(0, 3))
            {
                case 0: return new And(left, right);
                case 1: return new Or(left, right);
                case 2: return new Implication(left, right);
                case 3: return new Equivalence(left, right);
                default: throw new System.ArgumentException("Random should be in range 0 - 3");
            }
        }

        private IBoolOperation AddRandomNegation(IBoolOperation boolOperation)
        {
            if (Random.Range(0, 5) == 0)
            {
                return new Not(boolOperation);
            }
            return boolOperation;
        }

        private Variable PickRandomVariable()
        {
            // A, B and C are equally likely.
            var rand = Random.Range(0, 3);

            if (rand == 0)
            {
                return A;
            }
            if (rand == 1)
            {
                return B;
            }
            return C;
        }
    }
}
