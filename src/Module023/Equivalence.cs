/*
 * Equivalence over two boolean operations; true when both evaluate to the same value.
 */
namespace Module023
{
    public class Equivalence : BaseOperation
    {
        public Equivalence(IBoolOperation leftOperand, IBoolOperation rightOperand) : base(leftOperand, rightOperand)
        {
        }

        public override bool Evaluate()
        {
            // Both operands are always evaluated; e.g. false <=> false compares false == false and
            // returns true.
            return m_leftOperand.Evaluate() == m_rightOperand.Evaluate();
        }

        public override string Stringify()
        {
            return m_leftOperand.ToString() + " <=> " + m_rightOperand.ToString();
        }
    }
}
