/*
 * Shared base for binary Boolean operators: it holds both operand trees, leaves evaluation and
 * text to subclasses, and wraps the text in parentheses once AddParentheses has set the flag.
 */
namespace Module023
{
    public abstract class BaseOperation : IBoolOperation
    {
        public IBoolOperation m_leftOperand;
        public IBoolOperation m_rightOperand;
        private bool m_hasParentheses;

        public abstract bool Evaluate();
        public abstract string Stringify();

        public BaseOperation(IBoolOperation leftOperand, IBoolOperation rightOperand)
        {
            m_leftOperand = leftOperand;
            m_rightOperand = rightOperand;
        }

        /// <summary>
        /// The flag is only ever set, so once added, the parentheses stay for the node's lifetime.
        /// </summary>
        public override string ToString()
        {
            if (m_hasParentheses)
            {
                return "(" + Stringify() + ")";
            }

            return Stringify();
        }

        public void AddParentheses()
        {
            m_hasParentheses = true;
        }
    }
}
