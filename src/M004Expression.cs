using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// An identity whose sides are separated by '=', with a comma separated list of distraction tokens;
/// instances come from a lazily filled static list.
/// </summary>
public class M004Expression
{
	// Factory
	private static List<M004Expression> m_expressions = null;

    // Note: '_' sign is used in order to separate variables so they are not added together.
    // For example (4+2_m-3_m^2) will be treated as (4+2m-3m^2) but later you can use M004Expression.SplitToTokens
    // to separate m and m^2 and you will get 3 tokens.
	private string m_expression = string.Empty;
    // Note: This string should contain comma separated rules that can be updated when creating the expression to generate 
    // more meaninful bad tokens.
    // For example, when creating an expression like (x+y)^2=... you can generate a distraction for a player by replacing
    // ^2 by +3x or +1 and so on.
	private string m_distraction = string.Empty;
	
	public M004Expression(string expression, string distraction)
	{
		m_expression = expression;
		m_distraction = distraction;
	}
	
	public string GetLeftSide()
	{
		// Split always returns at least one element, so the left side is the whole string when
		// there is no '='.
		string[] split = m_expression.Split(new char[] {'='});
		if (split.Length < 1)
		{
			return string.Empty;
		}
		return split[0];
	}
	
	public string GetRightSide()
	{
		string[] split = m_expression.Split(new char[] {'='});
		// Only the second part is returned; parts after a further '=' are ignored here.
		if (split.Length < 2)
		{
			return string.Empty;
		}
		return split[1];
	}
	
	/// <summary>
	/// True when the given text matches any side of the identity once '_' separators are removed;
	/// the comparison is exact, with no reordering of terms.
	/// </summary>
	public bool IsEqual(string expression)
	{
		string[] split = m_expression.Split(new char[] {'='});
		for (int i=0; i<split.Length; i++)
		{
			string split_expression = split[i].Replace("_",string.Empty);
			if (split_expression.Equals(expression))
			{
				return true;
			}
		}
		return false;
	}
	
	public static string [] SplitToTokens(string expression)
	{
		List<string> tokens = new List<string>();
		string current_token = string.Empty;
		for (int i=0; i<expression.Length; i++)
		{
			char character = expression[i];
			// An opening bracket is always a token of its own.
			if (character == '(')
			{		
				if (current_token.Length > 0)
				{
					tokens.Add(current_token);
				}
				tokens.Add(string.Empty+character);
				current_token = string.Empty;
			}
			else if (character == ')' || character == '-' || character == '+')
			{
				if (current_token.Length > 0)
				{
					tokens.Add(current_token);
				}
				current_token = string.Empty+character;
			}
			else if (character == '_')
			{
				// The separator ends the current token and is dropped; "12_ab" gives "12" and
				// "ab".
				if (current_token.Length > 0)
				{
					tokens.Add(current_token);
				}
				current_token = string.Empty;
			}
			else
			{
				current_token = current_token+character;
			}
		}
		if (current_token.Length > 0)
		{
			tokens.Add(current_token);
		}
		return tokens.ToArray();
	}
	
	public static M004Expression GetRandomExpression(int num_tokens)
	{
		// If the factory is not initialized, fill with expressions
		if (m_expressions == null)
		{
			FillExpressions();
		}
		
		// Get all expressions with num_tokens from the factory
		List<M004Expression> filtered_expressions = new List<M004Expression>();
		// An expression qualifies when its left or right side has exactly num_tokens tokens; sides
		// after the second are not counted.
		for (int i=0; i<M004Expression.m_expressions.Count; i++)
		{
			int num_tokens_left_side = M004Expression.SplitToTokens(M004Expression.m_expressions[i].GetLeftSide()).Length;
			int num_tokens_right_side = M004Expression.SplitToTokens(M004Expression.m_expressions[i].GetRightSide()).Length;
			if (num_tokens_left_side == num_tokens || num_tokens_right_side == num_tokens)
			{
				filtered_expressions.Add(M004Expression.m_expressions[i]);
			}
		}
		
		// Returns null when no expression has that token count, so callers must check for it.
		if (filtered_expressions.Count == 0)
		{
			return null;
		}
		
		// Then return a random item
		int random_index = UnityEngine.Random.Range(0, filtered_expressions.Count);
		return filtered_expressions[random_index];
	}
	
	public static M004Expression[] GetAllExpressions()
	{
		// If the factory is not initialized, fill with expressions
		if (m_expressions == null)
		{
			FillExpressions();
		}
		
		return m_expressions.ToArray();
	}
	
	public static string ConvertExpressionToUnicode(string expression)
	{
		string output_expression = expression;
		// Only the powers 2 and 3 are turned into superscripts.
		output_expression = output_expression.Replace("^2","²");
		output_expression = output_expression.Replace("^3","³");
		output_expression = output_expression.Replace("_",string.Empty);
		return output_expression;
	}
	
	public static string GetBadDistractionToken(M004Expression expression)
	{
		string [] tokens = expression.m_distraction.Split(new char[] {','});
		// Random.Range with int arguments excludes the upper bound, so any entry may be chosen; an
		// empty distraction string yields one empty token.
		int random_index = UnityEngine.Random.Range(0, tokens.Length);
		return tokens[random_index];
	}

	// This method will contain all expressions
	private static void FillExpressions()
	{
		m_expressions = new List<M004Expression>();
		
        m_expressions.Add(new M004Expression("(x+y)^2=x^2+2xy+y^2=x^2+y^2+2xy", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("(x-y)^2=x^2-2xy+y^2=x^2+y^2-2xy=(y-x)^2", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("(2x-y)^2=4x^2-4xy+y^2=(y-2x)^2=4x^2+y^2-4xy", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("(x-y)(x+y)=x^2-y^2", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("x(x-3y)=x^2-3xy=(x-3y)x", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("a(a+4b)=a^2+4ab=(a+4b)a", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("y(x+y)=xy+y^2=y(y+x)=(x+y)y=(y+x)y=y^2+xy", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("x^3-y^3=(x-y)(x^2+xy+y^2)=(x-y)(x^2+y^2+xy)", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("x^3+y^3=(x+y)(x^2-xy+y^2)=(x+y)(x^2+y^2-xy)", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("(x+y)^3=x^3+3x^2y+3xy^2+y^3=x^3+3x^2y+y^3+3xy^2=x^3+3xy^2+3x^2y+y^3=x^3+3xy^2+y^3+3x^2y=x^3+y^3+3x^2y+3xy^2=x^3+y^3+3xy^2+3x^2y", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("(x-y)^3=x^3-3x^2y+3xy^2-y^3=x^3-3x^2y-y^3+3xy^2=x^3+3xy^2-3x^2y-y^3=x^3+3xy^2-y^3-3x^2y=x^3-y^3-3x^2y+3xy^2=x^3-y^3+3xy^2-3x^2y", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("(2a+3b)^2=4a^2+12_ab+9b^2=4a^2+9b^2+12_ab", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("(5r+4s)^2=25r^2+40_rs+16s^2=25r^2+16_s^2+40_rs", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("(7m-6n)^2=49m^2-84_mn+36_n^2=49m^2+36_n^2-84_mn", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("(3p-2q)^2=9p^2-12_pq+4q^2=9p^2+4q^2-12_pq", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("9a^2-4b^2=(3a+2b)(3a-2b)=(3a-2b)(3a+2b)", "+3x,+4,-1"));
		m_expressions.Add(new M004Expression("4p^2-q^2=(2p-q)(2p+q)=(2p+q)(2p-q)", "+3x,+4,-1"));
    }
}
