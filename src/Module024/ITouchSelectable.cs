/*
 * Contract for elements picked by touch: hit-testing a touch point with an out distance, exposing
 * a Formula, and toggling selection and correct-state display.
 */
using UnityEngine;

namespace Module024
{
    public interface ITouchSelectable
    {
        bool IsTouchOver(Vector2 touchPosition, out float distance);
        Formula GetFormula();

        void SetSelected(bool selected);
        void SetAndShowCorrectState(bool state);
        void HideCorrectState();
    }
}
