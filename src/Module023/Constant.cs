/*
 * A fixed Boolean leaf with exactly two shared instances, ZERO and ONE, and the private
 * constructor allows no others.
 */
namespace Module023 
{
    using System;

    public class Constant : IBoolOperation, IBoolValue
    {
        private int m_value;

        private Constant(int value)
        {
            m_value = value;
        }

        public static readonly Constant ZERO = new Constant(0);
        public static readonly Constant ONE = new Constant(1);

        public bool GetValue()
        {
            return Evaluate();
        }

        public bool Evaluate()
        {
            // Only the value 1 evaluates to true.
            return m_value == 1;
        }

        public void AddParentheses()
        {
            // A constant leaf cannot be parenthesised.
            throw new NotSupportedException();
        }

        public override string ToString()
        {
            // Prints "0" or "1".
            return string.Empty + m_value;
        }
    }
}
