/*
 * Negates a single operand tree and prints it in postfix form with an apostrophe, for example A'.
 */
namespace Module023
{
    public class Not : IBoolOperation
    {
        private IBoolOperation m_operand;

        public Not(IBoolOperation operand)
        {
            m_operand = operand;
        }

        public bool Evaluate()
        {
            return !m_operand.Evaluate();
        }

        public void AddParentheses()
        {
            // A negation cannot be parenthesised.
            throw new System.NotSupportedException();
        }

        public override string ToString()
        {
            return m_operand.ToString() + "'";
        }
    }
}
