/*
 * Stacks formula text boxes vertically within bounds and recomputes every box's rect each time a
 * formula is added. The boxes are handed out as touch-selectable elements. bounds and
 * showFormulasInSquareForm are read at add time, so they should be set before the first
 * AddFormula.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Module024
{
	public class ListView : MonoBehaviour, ITouchSelectableElementContainer
	{
		private const int MAX_ELEMENT_SIZE_IN_PERCENTAGE_TO_SCREEN = 25;

		[SerializeField]
		private GameObject formulaTextViewGameObject;

		private List<FormulaTextView> m_formulas = new List<FormulaTextView>();
		public bool showFormulasInSquareForm;
		public Rect bounds;

		public bool canSelectBothElementsFromList = true;

		public IEnumerable<ITouchSelectable> GetTouchSelectableElements()
		{
			for (var i = 0; i < m_formulas.Count; i++)
			{
				yield return m_formulas[i];
			}
		}
			

		public void AddFormula(Formula formula)
		{
			InstantiateFormulaTextView(formula);
			RecalculateBoundsForTextViews();
		}

		private void RecalculateBoundsForTextViews()
		{
			// Each formula gets an equal slot of 100 / count percent of the height (integer
			// division) and a box at most 25 percent tall. With 3 formulas the slots are 33% and
			// the boxes 25%; with 5 formulas both are 20%.
			var maxElementSize = Mathf.Min(MAX_ELEMENT_SIZE_IN_PERCENTAGE_TO_SCREEN, 100 / m_formulas.Count);
			var elementSize = 100 / m_formulas.Count;
			for (var i = 0; i < m_formulas.Count; i++)
			{
				// yStart is the center of the slot, and the box is placed half its height above
				// it.
				var yStart = bounds.yMin + i * GetPercentage(bounds.height, elementSize) + GetPercentage(bounds.height, elementSize) / 2;
				var height = GetPercentage(bounds.height, maxElementSize) / 2 ;
				m_formulas[i].bounds = new Rect(bounds.xMin, yStart - height, bounds.width, GetPercentage(bounds.height, maxElementSize));
				m_formulas[i].showInSquareFormat = this.showFormulasInSquareForm;
			}
		}

		private float GetPercentage(float value, float percentage)
		{
			return value / 100 * percentage;
		}
			

		private GameObject InstantiateFormulaTextView(Formula formula)
		{
			var instantiatedGameObject = Instantiate(this.formulaTextViewGameObject, Vector3.zero, Quaternion.identity) as GameObject;
			instantiatedGameObject.transform.parent = this.transform;
			var p = instantiatedGameObject.GetComponent<FormulaTextView>();
			p.formula = formula;
			m_formulas.Add(p);
			return instantiatedGameObject;
		}
	}
}
