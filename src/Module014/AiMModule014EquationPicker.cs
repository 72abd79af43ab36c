/*
 * Serves integer addition and subtraction exercises for the current level and evaluates them.
 * SetLevel fills the list from an AiMModule014LevelData component on the same object and shuffles
 * it, and ReturnEq then cycles through that list. prettifyInput turns bracketed signed terms into
 * plain operators, and both calculateString and getMargins read that form. randomExpression builds
 * a chain of terms whose running total stays inside a range, and modifyExpression rewrites its
 * operators as bracketed equivalents without changing the value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Module014
{
	public class AiMModule014EquationPicker:MonoBehaviour
	{
		public List<string> loadedPriklady;

		public int eqCount;

		public int level = 1;

		private void Start()
		{
			this.loadedPriklady = new List<string>();
		}

		/// <summary>
		/// Tokenizes an expression into numbers and "O"/"R" markers; for example, "5-(-3)" becomes
		/// ["5","O","R","3"]. The three-character patterns have to be replaced before the bare "-"
		/// and "+", or they would be broken apart first.
		/// </summary>
		public List<string> parseEq(string eq)
		{
			List<string> list = new List<string>();
			string text = eq.Replace(")", string.Empty);
			text = text.Replace("-(-", " O R ");
			text = text.Replace("+(-", " R ");
			text = text.Replace("+(+", " ");
			text = text.Replace("-(+", " O ");
			text = text.Replace("-", " O ");
			text = text.Replace("+", " ");
			text = text.Replace("(", string.Empty);
			text = text.TrimStart(new char[]
			{
				' '
			});
			text = text.TrimEnd(new char[]
			{
				' '
			});
			string[] array = text.Split(new char[]
			{
				' '
			});
			for (int i = 0; i < array.Length; i++)
			{
				list.Add(array[i]);
			}
			return list;
		}

		/// <summary>
		/// Swaps each position with a random position at or after it; Random.Range with int
		/// arguments excludes its upper bound, so the index stays below Count.
		/// </summary>
		private void reshuffle(List<string> zoznam)
		{
			for (int i = 0; i < zoznam.Count; i++)
			{
				string value = zoznam[i];
				int index = UnityEngine.Random.Range(i, zoznam.Count);
				zoznam[i] = zoznam[index];
				zoznam[index] = value;
			}
		}

		/// <summary>
		/// Start must run before this, because the list it creates is cleared here. Level values
		/// outside 1–8 leave the list empty.
		/// </summary>
		public void SetLevel(int newLevel)
		{
			this.level = newLevel;
			this.eqCount = 0;
			this.loadedPriklady.Clear();
			if (this.level == 1)
			{
				this.loadedPriklady = base.GetComponent<AiMModule014LevelData>().GetLevel0a();
			}
			if (this.level == 2)
			{
				this.loadedPriklady = base.GetComponent<AiMModule014LevelData>().GetLevel0b();
			}
			if (this.level == 3)
			{
				this.loadedPriklady = base.GetComponent<AiMModule014LevelData>().GetLevel0c();
			}
			if (this.level == 4)
			{
				this.loadedPriklady = base.GetComponent<AiMModule014LevelData>().GetLevel0d();
			}
			if (this.level == 5)
			{
				this.loadedPriklady = base.GetComponent<AiMModule014LevelData>().GetLevel0e();
			}
			if (this.level == 6)
			{
				this.loadedPriklady = base.GetComponent<AiMModule014LevelData>().GetLevel2();
			}
			if (this.level == 7)
			{
				this.loadedPriklady = base.GetComponent<AiMModule014LevelData>().GetLevel3();
			}
			if (this.level == 8)
			{
				this.loadedPriklady = base.GetComponent<AiMModule014LevelData>().GetLevel4();
			}
			this.reshuffle(this.loadedPriklady);
		}

		public string ReturnEq()
		{
			// Wraps around when the list is used up. With Count 3 and eqCount 3, eqCount resets to
			// 0, item 0 is returned, and eqCount becomes 1.
			if (this.eqCount + 1 > this.loadedPriklady.Count)
			{
				this.eqCount = 0;
			}
			return this.loadedPriklady[this.eqCount++];
		}

		/// <summary>
		/// Rewrites a double sign as one operator, so "4-(-2)+(-1)" becomes "4 + 2 - 1".
		/// </summary>
		public string prettifyInput(string vstup)
		{
			string text = vstup.Replace(")", string.Empty);
			text = text.Replace("-(-", " + ");
			text = text.Replace("+(-", " - ");
			text = text.Replace("-(+", " - ");
			text = text.Replace("+(+", " + ");
			text = text.Replace("-", " - ");
			text = text.Replace("+", " + ");
			text = text.Replace("(", string.Empty);
			text = text.TrimStart(new char[]
			{
				' '
			});
			return text.TrimEnd(new char[]
			{
				' '
			});
		}

		/// <summary>
		/// Tracks the lowest and highest running total after each number. For "3-5+4" the totals
		/// are 3, -2 and 2, giving -2 and 3, which become startAx -4 and endAx 5. The range is
		/// widened by 2 only when it is no wider than 8 on that side, and zero is always kept
		/// inside it.
		/// </summary>
		public void getMargins(string vstup, out int startAx, out int endAx)
		{
			vstup = this.prettifyInput(vstup);
			string[] array = vstup.Split(new char[]
			{
				' '
			});
			int num = 99999;
			int num2 = -99999;
			int num3 = 0;
			bool flag = true;
			foreach (string text in array)
			{
				string text2 = text.TrimStart(new char[]
				{
					' '
				});
				text2 = text2.TrimEnd(new char[]
				{
					' '
				});
				// Replacing signs twice can leave runs of spaces, so splitting yields empty
				// tokens, which are skipped here.
				if (text2 != " " && text2 != string.Empty)
				{
					if (text2 != "+" && text2 != "-")
					{
						if (flag)
						{
							num3 += (int.Parse(text));
						}
						else
						{
							num3 -= (int.Parse(text));
						}
						if (num3 > num2)
						{
							num2 = num3;
						}
						if (num3 <= num)
						{
							num = num3;
						}
						// A sign applies only to the number right after it.
						flag = true;
					}
					else if (text2 == "+")
					{
						flag = true;
					}
					else if (text2 == "-")
					{
						flag = false;
					}
				}
			}
			if (num >= -8)
			{
				num -= 2;
			}
			if (num > 0)
			{
				num = 0;
			}
			if (num2 <= 8)
			{
				num2 += 2;
			}
			if (num2 < 0)
			{
				num2 = 0;
			}
			startAx = num;
			endAx = num2;
		}

		public int calculateString(string vstup)
		{
			vstup = this.prettifyInput(vstup);
			string[] array = vstup.Split(new char[]
			{
				' '
			});
			int num = 0;
			bool flag = true;
			foreach (string text in array)
			{
				string text2 = text.TrimStart(new char[]
				{
					' '
				});
				text2 = text2.TrimEnd(new char[]
				{
					' '
				});
				if (text2 != " " && text2 != string.Empty)
				{
					if (text2 != "+" && text2 != "-")
					{
						if (flag)
						{
							num += int.Parse(text);
						}
						else
						{
							num -= int.Parse(text);
						}
						flag = true;
					}
					else if (text2 == "+")
					{
						flag = true;
					}
					else if (text2 == "-")
					{
						flag = false;
					}
				}
			}
			return num;
		}

		public string randomExpression(int startVal, int endVal)
		{
			int num = 0;
			string text = string.Empty;
			num = UnityEngine.Random.Range(startVal, endVal + 1);
			text = num.ToString();
			int num2 = UnityEngine.Random.Range(2, 4);
			for (int i = 0; i < num2; i++)
			{
				// The upper bound is exclusive, so each new total num+num3 stays within startVal
				// and endVal-1. For example, with range 0–10 and num 4, num3 is drawn from -4 to
				// 5.
				int num3 = UnityEngine.Random.Range(startVal - num, endVal - num);
				while (num3 == 0)
				{
					num3 = UnityEngine.Random.Range(startVal - num, endVal - num);
				}
				// Only positive terms need a "+"; negative numbers already print with their own
				// "-".
				if (num3 > 0)
				{
					text += "+";
				}
				text += num3.ToString();
				num += num3;
			}
			return text;
		}

		public string modifyExpression(string expr)
		{
			string text = string.Empty;
			bool flag = false;
			foreach (char c in expr)
			{
				if (c != '+' && c != '-')
				{
					text += c;
				}
				else if (c == '+')
				{
					if (flag)
					{
						flag = !flag;
						text += ')';
					}
					// Keeps "+" 6 times in 10, otherwise writes "-(-", which adds the same amount.
					int num = UnityEngine.Random.Range(1, 11);
					if (num <= 6)
					{
						text += c;
					}
					else if (num > 6)
					{
						text += "-(-";
						flag = true;
					}
				}
				else if (c == '-')
				{
					if (flag)
					{
						flag = !flag;
						text += ')';
					}
					// Keeps "-" 6 times in 10, otherwise writes "-(+" or "+(-" (2 in 10 each).
					// Either way the value is unchanged; for example, "4-3" can become "4+(-3)".
					int num2 = UnityEngine.Random.Range(1, 11);
					if (num2 <= 6)
					{
						text += c;
					}
					else if (num2 > 6 && num2 <= 8)
					{
						text += "-(+";
						flag = true;
					}
					else if (num2 > 8)
					{
						text += "+(-";
						flag = true;
					}
				}
			}
			// Closes the bracket around the last number.
			if (flag)
			{
				text += ')';
			}
			return text;
		}
	}
}
