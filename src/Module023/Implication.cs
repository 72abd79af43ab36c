/*
 * Implication over two boolean operations; false only when the left is true and the right is
 * false.
 */
namespace Module023
{
    public class Implication : BaseOperation
    {
        public Implication(IBoolOperation leftOperand, IBoolOperation rightOperand) : base(leftOperand, rightOperand)
        {
        }

        public override bool Evaluate()
        {
            // The non-short-circuit | evaluates both operands; e.g. true => false gives !true |
            // false = false.
            return !m_leftOperand.Evaluate() | m_rightOperand.Evaluate();
        }

        public override string Stringify()
        {
            return m_leftOperand.ToString() + " => " + m_rightOperand.ToString();
        }
    }
}
