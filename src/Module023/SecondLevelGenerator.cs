/*
 * Builds one random puzzle per call: (A op B) op C, with each operand negated by chance. The
 * single row fixes A, B and C to random 0/1 values and leaves the result open. The level uses no
 * stored levels, shows no helper text or table, and gives a countdown of 25 with one row.
 */
namespace Module023
{
    using UnityEngine;

    public class SecondLevelGenerator : AbstractLevelGenerator
    {
        private Variable A = new Variable("A");
        private Variable B = new Variable("B");
        private Variable C = new Variable("C");

        public override bool ShowHelperText()
        {
            return false;
        }

        public override bool ContainsTableWithSolutions()
        {
            return false;
        }

        public override bool HasLevelCountdown(out int countdown)
        {
            countdown = 25;
            return true;
        }

        public override int GetSubsetAssignmentsCount()
        {
            return 1;
        }

        public override EquationValues Generate(int round)
        {
            IBoolOperation firstDefault = CreateRandomEquation(A, B);
            // Bracketing the inner pair keeps the printed text in line with the tree's grouping.
            firstDefault.AddParentheses();

            IBoolOperation firstAll = CreateRandomEquation(firstDefault, C);
            EquationValues eq = new EquationValues(firstAll, A, B, C);

            string[] values = new[] { ZERO, ONE };
            // Every input is fixed and only the result cell is open, so each row has exactly one
            // correct answer.
            eq.AddValueAssignments(
                new[] { values[Random.Range(0, 2)], values[Random.Range(0, 2)], values[Random.Range(0, 2)], VAR });

            return eq;
        }

        private IBoolOperation CreateRandomEquation(IBoolOperation left, IBoolOperation right)
        {
            // Each operand is wrapped in a Not with a 1-in-5 chance before the operator index is
            // drawn.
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
    }
}
