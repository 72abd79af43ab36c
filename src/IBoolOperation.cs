/// <summary>
/// Contract for a boolean expression that can evaluate itself, take added parentheses and render as
/// a string.
/// </summary>
public interface IBoolOperation
{
    void AddParentheses();
    bool Evaluate();
    string ToString();
}
