/*
 * Builds one random three-variable expression per call: (A op B) combined with C or with (C op X).
 * Its single row has two open cells and two random constants, shuffled across the three variable
 * columns and the result column. The player may therefore have to find inputs, the result, or
 * both. Rows with no valid combination cause the whole expression to be rebuilt. The level shows
 * helper text and a solutions table, with a countdown of 180 and 10 rows.
 */
namespace Module023
{
    using UnityEngine;
    using System.Collections.Generic;

    public class FourthLevelGenerator : ThirdLevelGenerator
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
                firstLeft = C;
            }

            IBoolOperation firstAll = CreateRandomEquation(firstDefault, firstLeft);
            EquationValues eq = new EquationValues(firstAll, A, B, C);

            List<string> coloumValues = new List<string>();
            coloumValues.Add(VAR);
            coloumValues.Add(VAR);
            coloumValues.Add(Random.Range(0, 2) == 0 ? ZERO : ONE);
            coloumValues.Add(Random.Range(0, 2) == 0 ? ZERO : ONE);
            // After the shuffle, either open cell may land in the result column. For example, the
            // row 1, V, 0, V fixes A and C and leaves B and the result open.
            coloumValues.Shuffle();

            eq.AddValueAssignments(
                new[] { coloumValues[0], coloumValues[1], coloumValues[2], coloumValues[3] });

            // The count covers the combinations of open cells that fit the row, and zero means the
            // row has no answer, so the expression is rebuilt by a recursive call.
            if (eq.GetAllSolutions() == 0)
            {
                return this.Generate(round);
            }

            return eq;
        }

        /// <summary>
        /// Parenthesises the left operand and stores a one-row equation in the base list.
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
            // Each operand is wrapped in a Not with a 1-in-5 chance.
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
