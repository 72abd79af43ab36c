/*
 * Holds one adjustable quantity that can take only values from a fixed list of fractions, and
 * tracks which one is current by an index into that list. The constructor sorts the list and puts
 * the index on the entry equal to the initial value. StepUp and StepDown then move the index one
 * entry at a time unless isLocked is set, and Reset returns it to the initial entry. The label
 * decides both the default value and whether clampedValue wraps into one period.
 */
using System;
using UnityEngine;

public class ChangableValue {
    public bool isLocked;

    private int m_currentValueIndex;
    private Fraction[] m_possibleValues;
    private float m_initialValue;

    public ChangableValue(string _label, float _initialValue, Fraction[] _possibleValues) {
        label = _label;
        m_initialValue = _initialValue;

        // Array.Sort orders the caller's array in place by Fraction's own comparison, and that
        // same array is kept, so the caller sees it reordered; stepping up and down relies on this
        // order.
        Array.Sort(_possibleValues);
        m_possibleValues = _possibleValues;

        SetIndexToInitialValue();
    }

    public string label { get; private set; }

    public Fraction fraction { get { return m_possibleValues[m_currentValueIndex]; } }

    public float clampedValue {
        get {
            // Only label "c" is wrapped into the range 0 to 2π; every other label returns the raw
            // value.
            if (label == "c") {
                return ClampToPeriod(fraction.value);
            }
            return fraction.value;
        }
    }

    public float value { get { return fraction.value; } }

    public override string ToString() {
        return fraction.value.ToString("N1");
    }

    public void StepUp() {
        if (isLocked) {
            return;
        }

        if (m_currentValueIndex < m_possibleValues.Length - 1) {
            m_currentValueIndex++;
        }
    }

    public void StepDown() {
        if (isLocked) {
            return;
        }
        
        if (m_currentValueIndex > 0) {
            m_currentValueIndex--;
        }
    }

    public float NextValueDistance() {
        // Returns float.MaxValue as a sentinel when there is no higher entry to step to.
        if (m_currentValueIndex == m_possibleValues.Length - 1) {
            return float.MaxValue;
        } else {
            return Mathf.Abs(value - m_possibleValues[m_currentValueIndex+1].value);
        }

    }

    public float PreviousValueDistance() {
        if (m_currentValueIndex == 0) {
            return float.MaxValue;
        } else {
            return Mathf.Abs(value - m_possibleValues[m_currentValueIndex-1].value);
        }
    }

    public float GetRandomValue() {
        // The int overload's upper bound is exclusive, so the index stays inside the array; the
        // current index is not changed.
        int randomIndex = UnityEngine.Random.Range(0, m_possibleValues.Length);
        return m_possibleValues[randomIndex].value;
    }

    public bool IsDefault() {
        // This is an exact float comparison, and it throws for any label that GetDefaultValue does
        // not handle.
        return value == GetDefaultValue();
    }

    public float GetDefaultValue() {
        switch (label) {
            case "a":
            case "b":
                return 1;

            case "c":
            case "d":
                return 0;

            default:
                throw new ArgumentException("Not implemented label " + label);
        }
    }

    public void Reset() {
        SetIndexToInitialValue();
    }

    private void SetIndexToInitialValue() {
        for (int i = 0; i < m_possibleValues.Length; i++) {
            // Uses exact float equality; if no entry matches, the index is left unchanged and the
            // method throws.
            if (m_initialValue == m_possibleValues[i].value) {
                m_currentValueIndex = i;
                return;
            }
        }

        throw new ArgumentException("Initial value is not in possible values");
    }

    /// <summary>
    /// Shifts by whole periods: -1 becomes about 5.283 and 7 becomes about 0.717, while 0 and
    /// exactly 2π stay as they are.
    /// </summary>
    private float ClampToPeriod(float value) {
        const float twoPi = 6.2831855f;
        float clampedValue = value;

        if (value < 0) {
            while (clampedValue < 0) {
                clampedValue += twoPi;
            }

            return clampedValue;
        }

        if (value > twoPi) {
            while (clampedValue > twoPi) {
                clampedValue -= twoPi;
            }

            return clampedValue;
        }

        return value;
    }
}
