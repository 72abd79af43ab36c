/*
 * Lets a container expose the touch-selectable elements it holds as an enumerable sequence.
 */
using System.Collections.Generic;

namespace Module024
{
    public interface ITouchSelectableElementContainer
    {
        IEnumerable<ITouchSelectable> GetTouchSelectableElements();
    }
}
