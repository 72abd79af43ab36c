/*
 * Lays out and draws a sine graph inside a screen rectangle. SetPosition converts the rectangle to
 * world space and places the player's wave, the result wave, both axis lines and the top and
 * bottom borderlines. Each frame Update passes the shared zoom to both waves and hides everything
 * when CoreHelper disallows updates. OnGUI draws π tick labels along the axis and the borderline
 * values. ShowResult and Reset switch between comparing the locked green player wave to the red
 * result and editing a black wave built from the generator's base equation. SetPosition has to be
 * called first, because Update waits for it and OnGUI uses the rectangle it stores.
 */
using Shared021_025;
using UnityEngine;

namespace Module022
{
	public class SinusViewController : MonoBehaviour
	{
		/// <summary>
		/// Pixel inset of the vertical axis from the rectangle's left edge. Half of it, times the
		/// scale, is also the tick height and the label offset below the axis.
		/// </summary>
		const float LINE_OFFSET = 40;
		/// <summary>
		/// Allowed zoom runs from MAX_ZOOM (0.3) up to MIN_ZOOM (1), and AdjustScale rejects any
		/// change that leaves that range.
		/// </summary>
		const float MAX_ZOOM = 0.3f;

		const float START_ZOOM = 0.65f;
		const float MIN_ZOOM = 1f;
		/// <summary>
		/// Quarter-π labels (π/4, 3π/4, …) are drawn only while the scale is above this, so at the
		/// starting scale of 0.3 only multiples of π/2 appear.
		/// </summary>
		const float HIDE_QUARTERS = 0.5f;
		const int LINES_COUNT = 50;

		const int FONT_SIZE = 20;

		[SerializeField] protected GameObject playSinusWave;
		[SerializeField] protected GameObject resultSinusWave;
		[SerializeField] protected GameObject verticalMainLine;
		[SerializeField] protected GameObject horizontalMainLine;
        [SerializeField] protected GameObject topBorderlineGameObject;
        [SerializeField] protected GameObject bottomBorderlineGameObject;

		[SerializeField] protected GameObject scalableLineObject;

		/// <summary>
		/// Both are assigned in SetPosition, and until then Update returns without doing anything.
		/// </summary>
		public SinusWaveController playSinusWaveController { get; internal set; }
		public SinusWaveController resultSinusWaveController { get; internal set; }
		/// <summary>
		/// World units per equation unit, passed to both waves each frame and used by MoveGesture
		/// to size one drag step.
		/// </summary>
		public float currentScale { get; private set; }

		ScalableLineController m_topLine;
		ScalableLineController m_bottomLine;

		SingleLineController m_mainHorizontalLine;

		ScreenRect m_screenPos; 

		GUIStyle m_numbersStyle;

		/// <summary>
		/// Remembers whether the result wave should be shown, because Update reactivates it only
		/// when this is set and CoreHelper allows drawing.
		/// </summary>
		bool m_resultWaveVisible;

		/// <summary>
		/// One-pixel texture created on the first OnGUI pass and stretched to draw the tick marks;
		/// OnDestroy releases it.
		/// </summary>
		Texture2D m_screenLineTexture;

		/// <summary>
		/// Rebuilds every position from the last stored rectangle.
		/// </summary>
		public void ResetPosition()
		{
			SetPosition(m_screenPos);
		}

		/// <summary>
		/// Places both waves at the axis origin (GetStartX, centerY), the horizontal axis from
		/// there to endX, the vertical axis from startY to endY, and both borderlines across the
		/// same x span.
		/// </summary>
		public void SetPosition(ScreenRect screenPos)
		{
			m_screenPos = screenPos;

			var cam = GetComponentInParent<Camera>();
			// ScreenRect y values are measured from the top, as in GUI coordinates, so they are
			// flipped with Screen.height before conversion; z of 1 places the point one unit in
			// front of the camera.
			var worldCenter = cam.ScreenToWorldPoint(new Vector3(GetStartX(), UnityEngine.Screen.height - screenPos.centerY, 1));

			playSinusWaveController = playSinusWave.GetComponent<SinusWaveController>();
			playSinusWaveController.SetStartPosition(worldCenter);

			resultSinusWaveController = resultSinusWave.GetComponent<SinusWaveController>();
			resultSinusWaveController.SetStartPosition(worldCenter);
			// The result wave is drawn red and placed at z 1.
			resultSinusWaveController.SetColor(Color.red);
			resultSinusWaveController.SetZPosition(1);

			var horizontalStartPoint = cam.ScreenToWorldPoint(new Vector3(GetStartX(), UnityEngine.Screen.height - screenPos.centerY, 1));
			var horizontalEndPoint = cam.ScreenToWorldPoint(new Vector3(screenPos.endX, UnityEngine.Screen.height - screenPos.centerY, 1));
			m_mainHorizontalLine = horizontalMainLine.GetComponent<SingleLineController>();
			m_mainHorizontalLine.SetPosition(horizontalStartPoint, horizontalEndPoint);

			var verticalStartPoint = cam.ScreenToWorldPoint(new Vector3(GetStartX(), UnityEngine.Screen.height - screenPos.startY, 1));
			var verticalEndPoint = cam.ScreenToWorldPoint(new Vector3(GetStartX(), UnityEngine.Screen.height - screenPos.endY, 1));
			verticalMainLine.GetComponent<SingleLineController>().SetPosition(verticalStartPoint, verticalEndPoint);

            var topBorderline = topBorderlineGameObject.GetComponent<SinusBorderlineController>();
            var bottomBorderline = bottomBorderlineGameObject.GetComponent<SinusBorderlineController>();

            topBorderline.SetPositionX(horizontalStartPoint.x, horizontalEndPoint.x);
            bottomBorderline.SetPositionX(horizontalStartPoint.x, horizontalEndPoint.x);
		}

		public void SetResultWaveVisible()
		{
			resultSinusWave.SetActive(m_resultWaveVisible = true);
		}


		public void SetResultWaveInvisible()
		{
			resultSinusWave.SetActive(m_resultWaveVisible = false);
		}

		public void SetResultWaveColor(Color color)
		{
			resultSinusWave.GetComponent<LineRenderer>().SetColors(color, color);
		}

		public void SetResultSinus(SinusEquation sinus)
		{
			resultSinusWave.GetComponent<SinusWaveController>().sinusEquation = sinus;
		}


		/// <summary>
		/// Adds the delta to the scale and keeps the result only if it stays within 0.3 to 1. For
		/// example, 0.9 + 0.2 = 1.1 is ignored and the scale stays 0.9 rather than being clamped to
		/// 1.
		/// </summary>
		public void AdjustScale(float newScaleLevel)
		{
			var updatedScale = currentScale + newScaleLevel;

			if (updatedScale <= MIN_ZOOM && updatedScale >= MAX_ZOOM)
			{
				currentScale = updatedScale;
			}
		}

		/// <summary>
		/// Accepts every position, so MoveGesture starts a drag on any press.
		/// </summary>
		public bool IsTouchInBounds()
		{
			return true;
		}

		/// <summary>
		/// Reveals the result wave and freezes the player's wave in green for comparison; Reset
		/// reverses this.
		/// </summary>
		public void ShowResult()
		{
			resultSinusWave.SetActive(m_resultWaveVisible = true);

			playSinusWave.GetComponent<SinusWaveController>().SetColor(Color.green);
			playSinusWave.GetComponent<SinusWaveController>().SetLock(true);
		}

		/// <summary>
		/// Restores the generator's base equation to its defaults and gives it back to the player's
		/// wave, unlocked and black, with the result wave hidden.
		/// </summary>
		public void Reset()
		{
			resultSinusWave.SetActive(m_resultWaveVisible = false);

			SingletonBase<SinusGenerator>.Instance.baseEquation.ResetToDefault();
			playSinusWave.GetComponent<SinusWaveController>().sinusEquation = SingletonBase<SinusGenerator>.Instance.baseEquation;
			playSinusWave.GetComponent<SinusWaveController>().SetLock(false);

			playSinusWave.GetComponent<SinusWaveController>().SetColor(Color.black);
		}

		/// <summary>
		/// Calls Reset first, so the returned equation is always the freshly defaulted base
		/// equation, and any result view is cleared.
		/// </summary>
		public SinusEquation GetPlaySinusEquation()
		{
			Reset();
			return playSinusWave.GetComponent<SinusWaveController>().sinusEquation;
		}

		/// <summary>
		/// Percentage of agreement between the player's equation and the result equation, as
		/// computed by SinusEquation.
		/// </summary>
		public int GetDiffEquality()
		{
			return playSinusWaveController.sinusEquation.GetPercentageOfEquation(resultSinusWaveController.sinusEquation);
		}

		/// <summary>
		/// Every enable starts at the smallest scale (0.3), gives the result wave the defaulted
		/// base equation hidden and locked, and builds the label style from the core text style.
		/// </summary>
		void OnEnable()
		{
			currentScale = MAX_ZOOM;

			SingletonBase<SinusGenerator>.Instance.baseEquation.ResetToDefault();

			resultSinusWave.GetComponent<SinusWaveController>().sinusEquation = SingletonBase<SinusGenerator>.Instance.baseEquation;
			resultSinusWave.SetActive(m_resultWaveVisible = false);
			resultSinusWave.GetComponent<SinusWaveController>().SetLock(true);

			m_numbersStyle = new GUIStyle(AiMCore.GetSingleton().m_basic_text_style);
			m_numbersStyle.fontSize = FONT_SIZE;
			m_numbersStyle.normal.textColor = Color.black;
			m_numbersStyle.hover.textColor = Color.black;
			m_numbersStyle.alignment = TextAnchor.MiddleCenter;
			m_numbersStyle.richText = true;
		}

		/// <summary>
		/// A texture made with new Texture2D is not freed along with the GameObject, so the tick
		/// texture is destroyed here.
		/// </summary>
		void OnDestroy()
		{
			if (m_screenLineTexture != null)
			{
				Destroy(m_screenLineTexture);
			}
		}

		protected void Update()
		{
			if (playSinusWaveController == null)
			{
				return;
			}

			resultSinusWaveController.currentScale = currentScale;
			playSinusWaveController.currentScale = currentScale;

			// When CoreHelper disallows updates, every graph object is hidden, and OnGUI skips
			// drawing under the same check.
			var canShowObjects = CoreHelper.CanPerformUpdateAction();
			resultSinusWaveController.gameObject.SetActive(m_resultWaveVisible && canShowObjects);
			playSinusWaveController.gameObject.SetActive(canShowObjects);

			verticalMainLine.SetActive(canShowObjects);
			horizontalMainLine.SetActive(canShowObjects);

            topBorderlineGameObject.SetActive(canShowObjects);
            bottomBorderlineGameObject.SetActive(canShowObjects);
		}

		/// <summary>
		/// Walks right from the vertical axis in steps of π/4 times the scale in world units until
		/// past the screen width, drawing a tick and a label at each step that has one.
		/// </summary>
		protected void OnGUI()
		{
			if (!CoreHelper.CanPerformUpdateAction())
			{
				return;
			}

			var cam = GetComponentInParent<Camera>();
			var number = 10;

			m_numbersStyle.fontSize = FONT_SIZE * (int)(1 - (1f - currentScale) * 2.5f);

			// GUI y of the labels: half the line offset times the scale below the axis, with a
			// further 10 pixels added in the label rect.
			var nextWorldY = m_screenPos.centerY + LINE_OFFSET / 2 * currentScale;
			var nextStartX = cam.ScreenToWorldPoint(new Vector2(GetStartX(), 0)).x;

			float screenY = m_screenPos.centerY;

			if (m_screenLineTexture == null)
			{
				m_screenLineTexture = new Texture2D(1, 1);
			}

			var quartersCount = 0;
			var actualX = 0f;

			while (actualX < Screen.width)
			{
				quartersCount++;

				// Each pass advances one quarter of π, so at scale 0.5 the ticks are about 0.39
				// world units apart; actualX, 20 pixels left of the tick, is what ends the loop.
				nextStartX += Mathf.PI / 4 * currentScale;
				actualX = cam.WorldToScreenPoint(new Vector2(nextStartX, 0)).x - 2 * number;

				var printNumber = string.Empty;

				// mod picks the label form: 1 or 3 gives kπ/4, 2 gives (k/2)π/2 and 0 gives
				// (k/4)π. For example, k = 6 prints 3π/2 and k = 8 prints 2π, and the factor 1 is
				// left out for π/4, π/2 and π.
				var mod = quartersCount % 4;

				if (currentScale > HIDE_QUARTERS)
				{
					if (mod == 1 || mod == 3)
					{
						if (quartersCount == 1)
						{
							printNumber = "π" + "\n<b><size=4>----------</size></b>" + "\n4";
						}
						else
						{
							printNumber = quartersCount + "π" + "\n<b><size=4>----------</size></b>" + "\n4";
						}
					}
				}

				if (mod == 2 && quartersCount % 4 != 0)
				{
					if (quartersCount / 2 == 1)
					{
						printNumber = "π" + "\n<b><size=4>----------</size></b>" + "\n2";
					}
					else
					{
						printNumber = quartersCount / 2 + "π" + "\n<b><size=4>----------</size></b>" + "\n2";
					}
				}

				if (mod == 0)
				{
					if (quartersCount == 4)
					{
						printNumber = "π";
					}
					else
					{
						printNumber = quartersCount / 4 + "π";
					}
				}

				// A tick is drawn only where a label exists; it is 2 pixels wide and centered
				// vertically on the axis, with a height of half the line offset times the scale.
				if (printNumber != string.Empty)
				{
					var nextOy = LINE_OFFSET / 2 * currentScale;
					var px = cam.WorldToScreenPoint(new Vector2(nextStartX, 0)).x;


					GUI.color = Color.black;

					var verticalLineRect = new Rect(px, screenY - nextOy / 2f, 2, nextOy);
					GUI.DrawTexture(verticalLineRect, m_screenLineTexture);
				}

				// actualX + 10 equals the tick's x − 10, so the 20-pixel label box is centered on
				// the tick.
				var numberRect = new Rect(actualX + number, nextWorldY + 10, 2 * number, 2 * number);
				GUI.Label(numberRect, printNumber, m_numbersStyle);
			}

			// The borderline positions follow the play equation on every GUI pass.
			UpdateSinusBorderlinesPositionY();
		}

		private void UpdateSinusBorderlinesPositionY() {
            // Update sinus borderlines position.
            var topBorderline = topBorderlineGameObject.GetComponent<SinusBorderlineController>();
            var bottomBorderline = bottomBorderlineGameObject.GetComponent<SinusBorderlineController>();

            var sinusEquation = playSinusWaveController.sinusEquation;

            // The axis in world y. The borderlines sit at d ± a of the play equation; for example,
            // with d 1, a 2 and scale 0.5, the top line is 1.5 above the axis and labeled 3, and
            // the bottom line is 0.5 below and labeled -1.
            var middleY = GetComponentInParent<Camera>().ScreenToWorldPoint(new Vector2(0, Screen.height - m_screenPos.centerY)).y;
            var topY = middleY + (sinusEquation.d.value + sinusEquation.a.value) * currentScale;
            var bottomY = middleY + (sinusEquation.d.value - sinusEquation.a.value) * currentScale;

            topBorderline.positionY = topY;
            bottomBorderline.positionY = bottomY;

            // Draw borderlines values.
            var number = 10;
            // Converts back to GUI y by flipping with Screen.height; the labels sit 30 pixels left
            // of the axis, inside the LINE_OFFSET inset.
            var topPosY = Screen.height - GetComponentInParent<Camera>().WorldToScreenPoint(new Vector2(0, topY)).y;
            var topRect = new Rect(GetStartX() - 3 * number, topPosY - number, 2 * number, 2 * number);
            var topText = string.Empty + (sinusEquation.d.value + sinusEquation.a.value);
            GUI.Label(topRect, topText, m_numbersStyle);

            var bottomPosY = Screen.height - GetComponentInParent<Camera>().WorldToScreenPoint(new Vector2(0, bottomY)).y;
            var bottomRect = new Rect(GetStartX() - 3 * number, bottomPosY - number, 2 * number, 2 * number);
            var bottomText = string.Empty + (sinusEquation.d.value - sinusEquation.a.value);
            GUI.Label(bottomRect, bottomText, m_numbersStyle);
        }

		private ScalableLineController InstantiateVerticalLine(int index, Vector3 from, Vector3 to)
		{
			var newLine = InstantiateLine(index, from, to);
			var lineController = newLine.GetComponent<ScalableLineController>();
			return lineController;
		}

		private ScalableLineController InstantiateHorizontalLine(int index, Vector3 from, Vector3 to)
		{
			var newLine = InstantiateLine(index, from, to);
			var lineController = newLine.GetComponent<ScalableLineController>();
			return lineController;
		}

		/// <summary>
		/// Clones the scalable line prefab under this object and gives it the stored rectangle as
		/// its bounds, so SetPosition must already have run.
		/// </summary>
		private GameObject InstantiateLine(int index, Vector3 from, Vector3 to)
		{
			var line = Instantiate(scalableLineObject, Vector3.zero, Quaternion.identity) as GameObject;
			line.transform.parent = this.transform;

			var controller = line.GetComponent<ScalableLineController>();

			controller.SetPosition(index, from, to);
			controller.SetBounds(m_screenPos);

			return line;
		}

		/// <summary>
		/// Checks only the y of from against the rectangle's top and bottom in world space; x and
		/// the to point are not tested.
		/// </summary>
		private bool IsInBounds(Vector3 from, Vector3 to)
		{
			var cam = GetComponentInParent<Camera>();
			var boundTop = cam.ScreenToWorldPoint(new Vector3(0, Screen.height - m_screenPos.startY)).y;
			var boundBottom = cam.ScreenToWorldPoint(new Vector3(0, Screen.height - m_screenPos.endY)).y;

			return from.y <= boundTop && from.y >= boundBottom;
		}

		/// <summary>
		/// Screen x of the vertical axis, 40 pixels right of the rectangle's left edge.
		/// </summary>
		float GetStartX()
		{
			return m_screenPos.startX + LINE_OFFSET;
		}


	}
}
