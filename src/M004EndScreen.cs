/*
 * Drives an end screen where the player picks a one-to-five star grade, then continues, with a
 * leaderboard button and an immediate-mode options button. The chosen grade lives in one field:
 * OnEnable clears it, OnGradeClicked sets it and OnContinueClicked reads it. Each frame Update
 * re-activates the child objects and rewrites their texts and star sprites. While the core reports
 * the options or leaderboard screen as visible, Update hides every child instead and OnGUI draws
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class M004EndScreen : MonoBehaviour 
{
	public Texture2D m_image_options;
	public Sprite m_sprite_star_on;
	public Sprite m_sprite_star_off;
	/// <summary>
	/// Number of stars picked, with 0 meaning none; star N gets the on sprite when this is at least
	/// N, so a grade of 3 lights stars 1 to 3 and leaves 4 and 5 off.
	/// </summary>
	private int m_current_grade = 0;
	
	
	// Use this for initialization
	void Start () 
	{
	}
	
	/// <summary>
	/// Clearing the grade on every enable means a revisit starts with all stars off, and Continue
	/// stores no score until a star is clicked.
	/// </summary>
	void OnEnable()
	{
		m_current_grade = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
		{
			// Hiding the children keeps this panel from covering the options or leaderboard
			// screen; the first Update after both close re-activates them below.
			foreach (Transform child_transform in this.transform)
			{
				child_transform.gameObject.SetActive(false);
			}
			return;
		}
		foreach (Transform child_transform in this.transform)
		{
			child_transform.gameObject.SetActive(true);
			// Children are matched by object name, so a child with any other name is left active
			// but untouched.
			if (child_transform.gameObject.name == "DescriptionText")
			{
				child_transform.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("M004Finish");
			}
			else if (child_transform.gameObject.name == "Star1Button")
			{
				if (m_current_grade >= 1)
				{
					child_transform.gameObject.GetComponent<Image>().sprite = m_sprite_star_on;
				}
				else
				{
					child_transform.gameObject.GetComponent<Image>().sprite = m_sprite_star_off;
				}
			}
			else if (child_transform.gameObject.name == "Star2Button")
			{
				if (m_current_grade >= 2)
				{
					child_transform.gameObject.GetComponent<Image>().sprite = m_sprite_star_on;
				}
				else
				{
					child_transform.gameObject.GetComponent<Image>().sprite = m_sprite_star_off;
				}
			}
			else if (child_transform.gameObject.name == "Star3Button")
			{
				if (m_current_grade >= 3)
				{
					child_transform.gameObject.GetComponent<Image>().sprite = m_sprite_star_on;
				}
				else
				{
					child_transform.gameObject.GetComponent<Image>().sprite = m_sprite_star_off;
				}
			}
			else if (child_transform.gameObject.name == "Star4Button")
			{
				if (m_current_grade >= 4)
				{
					child_transform.gameObject.GetComponent<Image>().sprite = m_sprite_star_on;
				}
				else
				{
					child_transform.gameObject.GetComponent<Image>().sprite = m_sprite_star_off;
				}
			}
			else if (child_transform.gameObject.name == "Star5Button")
			{
				if (m_current_grade >= 5)
				{
					child_transform.gameObject.GetComponent<Image>().sprite = m_sprite_star_on;
				}
				else
				{
					child_transform.gameObject.GetComponent<Image>().sprite = m_sprite_star_off;
				}
			}
			else if (child_transform.gameObject.name == "LeaderboardButton")
			{
				child_transform.GetChild(0).gameObject.GetComponent<Text>().text 
					= AiMTranslator.Translate("View Leaderboard");
				// This runs every frame, so enabling the button elsewhere lasts only until the
				// next Update.
				child_transform.gameObject.GetComponent<Button>().interactable = false;
			}
			else if (child_transform.gameObject.name == "ContinueButton")
			{
				child_transform.GetChild(0).gameObject.GetComponent<Text>().text 
					= AiMTranslator.Translate("Continue");
			}
		}
	}
	
	void OnGUI()
	{
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
		{
			return;
		}
		// The options button is a 50 dp square in the top-right corner, inset from the top and
		// right edges by half of a 10 dp padding.
		float button_size = AiMHelpers.ConvertDpToPx(50);
		float padding = AiMHelpers.ConvertDpToPx(10);
		Rect options_button_rect = new Rect(Screen.width - button_size - 0.5f * padding, 0.5f * padding, 
			button_size, button_size);
		if (GUI.Button(options_button_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
		{
			AiMCore.GetSingleton().ShowOptionsScreen();
		}
	}
	
	public void ShowLeaderboardScreen()
	{
		AiMCore.GetSingleton().ShowLeaderboardScreen(M004Controller.GetSingleton().GetModuleId());
	}
	
	public void OnGradeClicked(int grade)
	{
		m_current_grade = grade;
	}
	
	public void OnContinueClicked()
	{
		// A grade of 0 stores nothing; otherwise the score is inverted, so 5 stars stores 1 and 1
		// star stores 5.
		if (m_current_grade > 0)
		{
			AiMCore.GetSingleton().GetUserData().SetScore(M004Controller.GetSingleton().GetModuleId(), 
				1001, 6 - m_current_grade);
		}
		M004Controller.GetSingleton().ShowStartScreen();
	}
}
