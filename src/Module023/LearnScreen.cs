/*
 * Learning screen that shows one reference table at a time inside itself. Each operator button
 * destroys the current table in m_table and creates a new ExpressionTableView with that operator's
 * symbol and evaluator. The negation button creates a NegationTable instead. On start it shows the
 * AND table.
 */
using UnityEngine;
using System;

namespace Module023 {
	public class LearnScreen : BaseScreen {

		[SerializeField] private GameObject expressionsTableViewGameObject;
		[SerializeField] private GameObject negationsTableViewGameObject;

		private GameObject m_table;

		protected override void OnBackAction() {
			GameController.Instance.ShowStartScreen();		
		}

		public void OnAndButtonClicked() {
			Destroy(m_table);
			InstantiateExpressionTable("∧", (bool f, bool s) => (f && s));
		}

		public void OnOrButtonClicked() {
			Destroy(m_table);
			InstantiateExpressionTable("∨", (bool f, bool s) => (f || s));
		}

		public void OnImplicationButtonClicked() {
			Destroy(m_table);
			// Implication is false only when f is true and s is false. For example, f=1, s=0 gives
			// !1 | 0 = 0, and f=0, s=0 gives 1.
			InstantiateExpressionTable("=>", (bool f, bool s) => ((!f) | s));
		}

		public void OnEquationButtonClicked() {
			Destroy(m_table);
			// Equivalence is true when both inputs are equal.
			InstantiateExpressionTable("<=>", (bool f, bool s) => (f == s));
		}
		
		public void OnNegationButtonClicked() {
			Destroy(m_table);
			InstantiateNegationTable();
		}

		protected override void Start() {
			base.Start();
			Destroy(m_table);
			InstantiateExpressionTable("∧", (bool f, bool s) => (f && s));
		}

		private void InstantiateExpressionTable(string expressionConjuctor , Func<bool, bool, bool> evaluator) {
			m_table = Instantiate(expressionsTableViewGameObject);
			// The table is parented to the screen, so it goes with this screen's GameObject.
			m_table.transform.parent = gameObject.transform;

			// Bounds are percentages of the screen: from 5% to 95% across and from 30% to 95%
			// down.
			float x = GetPercentageFromWidth (5);
			float y = GetPercentageFromHeight (30);
			float width = GetPercentageFromWidth (90);
			float height = GetPercentageFromHeight (65);
			
			ExpressionTableView expressionTableView = m_table.GetComponent<ExpressionTableView>();
			expressionTableView.SetBounds(new Rect(x, y, width, height));
			expressionTableView.SetExpressionValue(expressionConjuctor, evaluator);
			expressionTableView.Show();
		}

		private void InstantiateNegationTable() {
			m_table = Instantiate(negationsTableViewGameObject);
			m_table.transform.parent = gameObject.transform;
			
			float x = GetPercentageFromWidth (5);
			float y = GetPercentageFromHeight (30);
			float width = GetPercentageFromWidth (90);
			float height = GetPercentageFromHeight (65);
			
			NegationTable negationTableView = m_table.GetComponent<NegationTable>();
			negationTableView.SetBounds(new Rect(x, y, width, height));
			negationTableView.Show();
		}
	}
}
