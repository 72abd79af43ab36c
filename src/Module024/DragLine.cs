/*
 * Each frame redraws a two-point line renderer from startPosition to endPosition at z = 1, so a
 * change to either field shows on the next Update.
 */
using UnityEngine;

namespace Module024
{
	[RequireComponent(typeof(LineRenderer))]
	public class DragLine : MonoBehaviour
	{
		public Vector2 startPosition;
		public Vector2 endPosition;


		private void Update()
		{
			var lineRenderer = GetComponent<LineRenderer>();
			lineRenderer.SetVertexCount(2);
			lineRenderer.SetPosition(0, new Vector3(startPosition.x, startPosition.y, 1));
			lineRenderer.SetPosition(1, new Vector3(endPosition.x, endPosition.y, 1));
		}
	}
}
