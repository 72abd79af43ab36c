using System;

/// <summary>
/// A number with its display text kept apart, so phases like π/8 show as a fraction while
/// comparisons use the float value.
/// </summary>
public class Fraction : IComparable<Fraction>
{
    /// <summary>
    /// A whole number whose enumerator is its float as text and whose denominator stays null.
    /// </summary>
    public Fraction(float _value) : this(string.Empty + _value, _value)
    {}

    public Fraction(string _enumerator, float _value) 
    {
        value = _value;
        enumerator = _enumerator;
    }

    public Fraction(string _enumerator, string _denominator, float _value) : this(_enumerator, _value)
    {
        denominator = _denominator;
    }

    /// <summary>
    /// Part with number before "/"
    /// </summary>
    /// <value>The enumerator.</value>
    public string enumerator { get; private set; }

    /// <summary>
    /// Part with number after "/"
    /// </summary>
    /// <value>The denominator.</value>
    public string denominator { get; private set; }

    /// <summary>
    /// final value of number
    /// </summary>
    /// <value>The value.</value>
    public float value { get; private set; }

    /// <summary>
    /// Only the three-argument constructor sets a denominator, so any other Fraction counts as
    /// whole.
    /// </summary>
    public bool IsWholeNumber()
    {
        return denominator == null;
    }

    public int CompareTo(Fraction other)
    {
        return value.CompareTo(other.value);
    }
}
