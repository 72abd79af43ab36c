using UnityEngine;

namespace Module011
{
	/// <summary>
	/// A level's round: the PizzaMan's triangle on his labels and the slices below him, one or more of
	/// them similar to him. A wrong slice fed to him costs a point of the play screen's score; once
	/// every right one is in, the score is kept when it beats the level's best.
	/// </summary>
	public abstract class AiMModule011_Level<T> : MonoBehaviour where T : Component
	{
		private int m_good;
		private int m_right;

		protected abstract int GetLevel();

		/// <summary>Picks the PizzaMan's triangle and writes it on his labels.</summary>
		protected abstract void NewPizzaMan(AiMModule011_PizzamanController pizzaman);

		/// <summary>A slice's values: similar to the PizzaMan's triangle when right, else not.</summary>
		protected abstract string NewSlice(bool right);

		protected abstract void CreatePizza(T slice, string values, bool right);

		void Start()
		{
			NewRound();
		}

		public void increaseGood()
		{
			if (++m_good < m_right)
			{
				return;
			}
			AiMUserData user_data = AiMCore.GetSingleton().GetUserData();
			int score = AiMModule011PlayScreen.GetSingleton().getScore();
			if (score > user_data.GetScore(11, GetLevel()))
			{
				user_data.SetScore(11, GetLevel(), score);
			}
			ResetLevel(true);
			if (GetLevel() == 3)
			{
				AiMModule011Controller.GetSingleton().ShowEndScreen();
			}
			else
			{
				AiMModule011Controller.GetSingleton().ShowStartScreen();
			}
		}

		public void increaseBad()
		{
			AiMModule011PlayScreen.GetSingleton().decreaseScore();
		}

		/// <summary>Shows the fed slices again and fills a new round; true also restores the score.</summary>
		public void ResetLevel(bool b)
		{
			foreach (T slice in GetComponentsInChildren<T>(true))
			{
				slice.gameObject.SetActive(true);
			}
			if (b)
			{
				AiMModule011PlayScreen.GetSingleton().resetScore();
			}
			NewRound();
		}

		private void NewRound()
		{
			NewPizzaMan(GetComponentInChildren<AiMModule011_PizzamanController>(true));
			T[] slices = GetComponentsInChildren<T>(true);
			m_good = 0;
			m_right = Random.Range(1, slices.Length);
			// Each slice is right with the chance of the right ones still to place, so exactly m_right are.
			int left = m_right;
			for (int i = 0; i < slices.Length; i++)
			{
				bool right = Random.Range(0, slices.Length - i) < left;
				if (right)
				{
					left--;
				}
				CreatePizza(slices[i], NewSlice(right), right);
			}
			AiMModule011PlayScreen.GetSingleton().warningText.text = AiMTranslator.Translate("Feed the PizzaMan with pizza slices that are similiar to him!");
		}

		/// <summary>Whole sides 3–7 and a third that closes a triangle.</summary>
		protected static int[] NewSides()
		{
			int a = Random.Range(3, 8), b = Random.Range(3, 8);
			return new int[] { a, b, Random.Range(Mathf.Abs(a - b) + 1, a + b) };
		}

		/// <summary>
		/// The sides times one factor; a wrong slice adds 1 to one side, and no similar triangle has
		/// that perimeter in whole sides.
		/// </summary>
		protected static int[] ScaledSides(int[] sides, bool right)
		{
			int factor = Random.Range(2, 4);
			int[] scaled = { sides[0] * factor, sides[1] * factor, sides[2] * factor };
			if (!right)
			{
				scaled[Random.Range(0, 3)]++;
			}
			return scaled;
		}

		/// <summary>Angles at least 5° apart, so one shifted by 3° is none of them.</summary>
		protected static bool Distinct(int[] angles)
		{
			return Mathf.Abs(angles[0] - angles[1]) >= 5 && Mathf.Abs(angles[1] - angles[2]) >= 5 && Mathf.Abs(angles[0] - angles[2]) >= 5;
		}
	}

	/// <summary>Level 1: the PizzaMan's sides a#b#c; a right slice is his triangle scaled.</summary>
	public class AiMModule011_Level1 : AiMModule011_Level<AiMModule011PizzaLevel1>
	{
		private int[] m_sides;

		protected override int GetLevel()
		{
			return 1;
		}

		protected override void NewPizzaMan(AiMModule011_PizzamanController pizzaman)
		{
			m_sides = NewSides();
			pizzaman.first_label.text = "a: " + m_sides[0];
			pizzaman.second_label.text = "b: " + m_sides[1];
			pizzaman.third_label.text = "c: " + m_sides[2];
			pizzaman.fourth_label.text = string.Empty;
		}

		protected override string NewSlice(bool right)
		{
			return string.Join("#", ScaledSides(m_sides, right));
		}

		protected override void CreatePizza(AiMModule011PizzaLevel1 slice, string values, bool right)
		{
			slice.createPizza(values, right);
		}
	}

	/// <summary>
	/// Level 2: the PizzaMan's sides with their opposite angles; a right slice is one similarity case,
	/// in "a#b#c#α#β#γ" with "&amp;" for a slot left off: three sides in his ratio, two sides in it with
	/// the angle between them, or two of his angles.
	/// </summary>
	public class AiMModule011_Level2 : AiMModule011_Level<AiMModule011PizzaLevel2>
	{
		private int[] m_sides;
		private int[] m_angles;

		protected override int GetLevel()
		{
			return 2;
		}

		protected override void NewPizzaMan(AiMModule011_PizzamanController pizzaman)
		{
			do
			{
				m_sides = NewSides();
				m_angles = new int[3];
				for (int i = 0; i < 3; i++)
				{
					int a = m_sides[i], b = m_sides[(i + 1) % 3], c = m_sides[(i + 2) % 3];
					m_angles[i] = Mathf.RoundToInt(Mathf.Acos((b * b + c * c - a * a) / (2f * b * c)) * Mathf.Rad2Deg);
				}
			} while (!Distinct(m_angles));
			pizzaman.first_label.text = "a: " + m_sides[0] + ", α: " + m_angles[0] + "°";
			pizzaman.second_label.text = "b: " + m_sides[1] + ", β: " + m_angles[1] + "°";
			pizzaman.third_label.text = "c: " + m_sides[2] + ", γ: " + m_angles[2] + "°";
			pizzaman.fourth_label.text = string.Empty;
		}

		protected override string NewSlice(bool right)
		{
			string[] slots = { "&", "&", "&", "&", "&", "&" };
			int shift = right ? 0 : 3;
			int first = Random.Range(0, 3), second = (first + 1) % 3;
			switch (Random.Range(0, 3))
			{
				case 0:
					int[] sides = ScaledSides(m_sides, right);
					for (int i = 0; i < 3; i++)
					{
						slots[i] = sides[i].ToString();
					}
					break;
				case 1:
					// The angle between two sides is the one opposite the third.
					int factor = Random.Range(2, 4);
					slots[first] = (m_sides[first] * factor).ToString();
					slots[second] = (m_sides[second] * factor).ToString();
					int between = (first + 2) % 3;
					slots[3 + between] = (m_angles[between] + shift).ToString();
					break;
				default:
					slots[3 + first] = m_angles[first].ToString();
					slots[3 + second] = (m_angles[second] + shift).ToString();
					break;
			}
			return string.Join("#", slots);
		}

		protected override void CreatePizza(AiMModule011PizzaLevel2 slice, string values, bool right)
		{
			slice.createPizza(values, right);
		}
	}

	/// <summary>Level 3: the PizzaMan's three angles; a right slice holds two of them.</summary>
	public class AiMModule011_Level3 : AiMModule011_Level<AiMModule011PizzaLevel3>
	{
		private int[] m_angles;

		protected override int GetLevel()
		{
			return 3;
		}

		protected override void NewPizzaMan(AiMModule011_PizzamanController pizzaman)
		{
			do
			{
				int alpha = Random.Range(20, 121), beta = Random.Range(20, 161 - alpha);
				m_angles = new int[] { alpha, beta, 180 - alpha - beta };
			} while (!Distinct(m_angles));
			pizzaman.first_label.text = "α: " + m_angles[0] + "°";
			pizzaman.second_label.text = "β: " + m_angles[1] + "°";
			pizzaman.third_label.text = "γ: " + m_angles[2] + "°";
			pizzaman.fourth_label.text = string.Empty;
		}

		protected override string NewSlice(bool right)
		{
			int first = Random.Range(0, 3);
			return m_angles[first] + "#" + (m_angles[(first + 1) % 3] + (right ? 0 : 3));
		}

		protected override void CreatePizza(AiMModule011PizzaLevel3 slice, string values, bool right)
		{
			slice.createPizza(values, right);
		}
	}

	public class AiMModule011_Level1_alt : AiMModule011_Level1
	{
		public Sprite good_box;
		public Sprite bad_box;
	}

	public class AiMModule011_Level2_alt : AiMModule011_Level2
	{
		public Sprite good_box;
		public Sprite bad_box;
	}

	public class AiMModule011_Level3_alt : AiMModule011_Level3
	{
		public Sprite good_box;
		public Sprite bad_box;
	}
}
