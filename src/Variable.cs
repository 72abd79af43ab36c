/// <summary>
/// A named Boolean leaf whose public value field is what Evaluate returns, and EquationValues sets
/// that field while counting solutions. The same object can appear in several expressions and rows
/// at once. It prints its name and cannot be parenthesised.
/// </summary>
public class Variable : IBoolOperation, IBoolValue
{
    public static Variable CHANGABLE = new Variable(string.Empty);

    public bool value;
    private string m_name;

    public Variable(string name)
    {
        m_name = name;
    }

    public bool GetValue()
    {
        return Evaluate();
    }

    public bool Evaluate()
    {
        return value;
    }

    public void AddParentheses()
    {
        throw new System.NotSupportedException();
    }

    public override string ToString()
    {
        return m_name;
    }
} 
