/*
 * Draws a world-space coordinate grid over the rect in bounds, spanning UNITS chart units each way
 * from its center, and lays one curve view over it per added formula. Start builds the two axes
 * and the unit lines from bounds, so bounds must be set before Start runs. OnGUI labels the axis
 * ticks each frame through the parent camera. Curve views made by AddFormula become children of
 * this object and are handed out as touch-selectable elements.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Shared021_025;

namespace Module024
{
	public class ChartView : MonoBehaviour, ITouchSelectableElementContainer
	{
		public const int UNITS = 7;
			
		/// <summary>
		/// Only the setter is public; the value is read internally for lines, labels and child
		/// views.
		/// </summary>
		public Rect bounds { private get; set; }

		[SerializeField]
		private GameObject singleLineGameObject;

		[SerializeField]
		private GameObject formulaChartViewGameObject;

		private List<FormulaChartView> m_formulas = new List<FormulaChartView>();

		public bool activeState = true;

		
		private GUIStyle m_textStyle;
		/// <summary>
		/// Curves take their colors from this array in turn.
		/// </summary>
		private Color[] m_colors = new Color[]{Color.magenta, Color.yellow};

		/// <summary>
		/// Gives world units per chart unit, based on the larger side of bounds: a 7 by 5 rect
		/// gives 7 / (2 * 7) = 0.5. Because the larger side is used, the grid can run past the
		/// shorter side, which is why labels and curve points are checked against bounds.
		/// </summary>
		float ration
		{
			get
			{
				var maxSize = Mathf.Max(this.bounds.width, this.bounds.height);
				return maxSize / (2 * UNITS);
			}
		}

		public IEnumerable<ITouchSelectable> GetTouchSelectableElements()
		{
			foreach (var formula in m_formulas)
			{
				yield return formula;
			}
		}


		public void AddFormula(Formula formula)
		{
			FormulaChartView f = InstantiateFormulaChartView(formula);
			// Count is read after the view was added, so the first formula gets index 0 (magenta),
			// the second index 1 (yellow), and later ones alternate.
			f.color = m_colors[(m_formulas.Count - 1) % m_colors.Length];
		}

		void Start()
		{
			CreateMainLines();
			CreateUnitLines();
			this.m_textStyle = new GUIStyle(AiMCore.GetSingleton().m_basic_text_style);
			this.m_textStyle.fontSize = 12;
			this.m_textStyle.alignment = TextAnchor.MiddleCenter;
		}

		void OnGUI()
		{
			var main = this.GetComponentInParent<Camera>();

			// Width and height in pixels of each tick label rect.
			var remainder = 18;
			for (var i = -UNITS; i <= UNITS; i ++)
			{
				var position = new Vector3(this.bounds.center.x + i * ration, this.bounds.center.y, 1);
				if (this.bounds.Contains(position))
				{
					position = main.WorldToScreenPoint(position);
					// GUI y runs down from the top of the screen while screen points run up, so y
					// is flipped.
					GUI.Label(new Rect(position.x, Screen.height - position.y, remainder, remainder), string.Empty + i, this.m_textStyle);
				}
			}
			// Copy of bounds shifted by 0.1 toward larger x and y; the vertical-axis ticks are
			// tested against this copy rather than bounds.
			var b = Rect.MinMaxRect(this.bounds.xMin + 0.1f, this.bounds.yMin + 0.1f, this.bounds.xMax + 0.1f, this.bounds.yMax + 0.1f);
			for (var i = -UNITS; i <= UNITS; i ++)
			{
				// 0 is skipped because the horizontal pass already labels the origin.
				if (i == 0)
					continue;
				var position =  new Vector3(this.bounds.center.x, this.bounds.center.y + i * ration, 1);
				if (b.Contains(position))
				{
					position = main.WorldToScreenPoint(position);
					GUI.Label(new Rect(position.x, Screen.height - position.y, remainder, remainder), string.Empty + i, this.m_textStyle);
				}
			}
		}

		private void CreateMainLines()
		{
			Vector3 start1 = new Vector3(this.bounds.xMin, this.bounds.yMin + this.bounds.height / 2, 1);
			Vector3 end1 = new Vector3(this.bounds.xMax, this.bounds.yMin + this.bounds.height / 2, 1);
			InstantiateMainLine(start1, end1);
			Vector3 start2 = new Vector3(this.bounds.xMin + this.bounds.width / 2, this.bounds.yMin, 1);
			Vector3 end2 = new Vector3(this.bounds.xMin + this.bounds.width / 2, this.bounds.yMax, 1);
			InstantiateMainLine(start2, end2);

		}

		private void CreateUnitLines()
		{
			// Each loop draws UNITS - 1 lines on one side of the center. The center lines are the
			// main axes, and no lines are drawn at ±UNITS.
			for (var i = 1; i < UNITS; i++)
			{
				var start = new Vector3(this.bounds.center.x - i * this.ration, this.bounds.yMin, 1);
				var end = new Vector3(this.bounds.center.x - i * this.ration, this.bounds.yMax, 1);
				InstantiateUnitLine(start, end);
			}
			for (var i = 1; i < UNITS; i++)
			{
				var start = new Vector3(this.bounds.center.x + i * this.ration, this.bounds.yMin, 1);
				var end = new Vector3(this.bounds.center.x + i * this.ration, this.bounds.yMax, 1);
				InstantiateUnitLine(start, end);
			}
			for (var i = 1; i < UNITS; i++)
			{
				var start = new Vector3(this.bounds.xMin, this.bounds.center.y - i * this.ration, 1);
				var end = new Vector3(this.bounds.xMax, this.bounds.center.y - i * this.ration, 1);
				InstantiateUnitLine(start, end);
			}
			for (var i = 1; i < UNITS; i++)
			{
				var start = new Vector3(this.bounds.xMin, this.bounds.center.y + i * this.ration, 1);
				var end = new Vector3(this.bounds.xMax, this.bounds.center.y + i * this.ration, 1);
				InstantiateUnitLine(start, end);
			}
		}
			

		private FormulaChartView InstantiateFormulaChartView(Formula formula)
		{
			// bounds and ratio are copied into the child as values at this moment, so later
			// changes here do not reach existing curve views.
			var instantiatedGameObject = Instantiate(this.formulaChartViewGameObject, Vector3.zero, Quaternion.identity) as GameObject;
			instantiatedGameObject.transform.parent = this.transform;
			var p = instantiatedGameObject.GetComponent<FormulaChartView>();
			p.formula = formula;
			p.bounds = this.bounds;
			p.ratio = ration;
			m_formulas.Add(p);
			return p;
		}

		private GameObject InstantiateMainLine(Vector3 from, Vector3 to)
		{
			var instantiatedGameObject = Instantiate(this.singleLineGameObject, Vector3.zero, Quaternion.identity) as GameObject;
			instantiatedGameObject.transform.parent = this.transform;
			var p = instantiatedGameObject.GetComponent<SingleLineController>();
			p.SetPosition(from, to);
			p.width = 0.03f;
			p.color = Color.black;
			return instantiatedGameObject;
		}

		private GameObject InstantiateUnitLine(Vector3 from, Vector3 to)
		{
			var instantiatedGameObject = Instantiate(this.singleLineGameObject, Vector3.zero, Quaternion.identity) as GameObject;
			instantiatedGameObject.transform.parent = this.transform;
			var p = instantiatedGameObject.GetComponent<SingleLineController>();
			p.SetPosition(from, to);
			p.width = 0.01f;
			p.color = Color.gray;
			return instantiatedGameObject;
		}

	}
}
