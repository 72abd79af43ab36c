/*
 * Keeps a two-point LineRenderer in step with stored endpoints. SetPosition only records the
 * endpoints and Update pushes them each frame, so a call made before Start is kept. Start fetches
 * the renderer, sets two vertices and applies width and colour through the overridable
 * SetLineValues.
 */
using UnityEngine;

namespace Shared021_025
{
	/// <summary>
	/// A straight line from m_start to m_end drawn by the object's LineRenderer.
	/// </summary>
	public class SingleLineController : MonoBehaviour
	{
		public float width = 0.05f;
		public Color color = Color.black;

		protected LineRenderer m_lineRenderer;
		protected Vector3 m_start;
		protected Vector3 m_end;

		public void SetPosition(Vector3 start, Vector3 end)
		{
			m_start = start;
			m_end = end;
		}

		protected virtual void SetLineValues()
		{
			m_lineRenderer.SetWidth(width, width);
			m_lineRenderer.SetColors(color, color);
		}

		protected virtual void Start()
		{
			m_lineRenderer = GetComponent<LineRenderer>();
			m_lineRenderer.SetVertexCount(2);
			SetLineValues();
		}

		protected virtual void Update()
		{
			m_lineRenderer.SetPosition(0, m_start);
			m_lineRenderer.SetPosition(1, m_end);
		}
	}
}
