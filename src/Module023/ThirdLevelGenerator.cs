/*
 * Builds (A op B) op (C op X) per call, where X is a random one of A, B or C. The single row fixes
 * all three inputs and leaves the result open. Operators come from all four kinds, and each
 * operand is negated with a 1-in-10 chance. The level gives a countdown of 25 with one row, and
 * the fourth and fifth level generators derive from it.
 */
namespace Module023
{
    using UnityEngine;

    public class ThirdLevelGenerator : AbstractLevelGenerator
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
            firstDefault.AddParentheses();

            // X may be C itself, which gives C op C.
            IBoolOperation firstLeft = CreateRandomEquation(C, PickRandomVariable());
            firstLeft.AddParentheses();

            IBoolOperation firstAll = CreateRandomEquation(firstDefault, firstLeft);
            EquationValues eq = new EquationValues(firstAll, A, B, C);

            string[] values = new[] { ZERO, ONE };
            eq.AddValueAssignments(
                new[] { values[Random.Range(0, 2)], values[Random.Range(0, 2)], values[Random.Range(0, 2)], VAR });

            return eq;
        }

        private IBoolOperation CreateRandomEquation(IBoolOperation left, IBoolOperation right)
        {
            left = AddRandomNegation(left);
            right = AddRandomNegation(right);

            // Index 3 falls through to the default, so And, Or, Implication and Equivalence are
            // equally likely.
            switch (Random.Range(0, 4))
            {
                case 0 : return new And(left, right);
                case 1: return new Or(left, right);
                case 2: return new Implication(left, right);
                default: return new Equivalence(left, right);
            }
        }

        private IBoolOperation AddRandomNegation(IBoolOperation boolOperation)
        {
            // Each operand has a 1-in-10 chance of being negated.
            if (Random.Range(0, 10) == 0)
            {
                return new Not(boolOperation);
            }
            return boolOperation;
        }

        private Variable PickRandomVariable()
        {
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
