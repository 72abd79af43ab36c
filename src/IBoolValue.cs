/// <summary>
/// Minimal contract for anything that yields a single boolean value on request.
/// </summary>
public interface IBoolValue
{
    bool GetValue();
}
