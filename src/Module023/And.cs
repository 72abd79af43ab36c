/*
 * Conjunction over two boolean operations; true only when both evaluate to true.
 */
namespace Module023
{
    public class And : BaseOperation
    {
        public And(IBoolOperation leftOperand, IBoolOperation rightOperand) : base(leftOperand, rightOperand)
        {
        }

        public override bool Evaluate()
        {
            // Short-circuits: when the left operand yields false, the right operand is not
            // evaluated.
            return m_leftOperand.Evaluate() && m_rightOperand.Evaluate();
        }

        public override string Stringify()
        {
            return m_leftOperand.ToString() + " ∧ " + m_rightOperand.ToString();
        }
    }
}
