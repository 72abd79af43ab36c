/*
 * Draws a two-point horizontal line between the x positions given to SetPositionX, at the height
 * last assigned to positionY; Update rebuilds it every frame.
 */
using UnityEngine;

namespace Module022 {
    [RequireComponent(typeof(LineRenderer))]
    public class SinusBorderlineController : MonoBehaviour {
        private Vector3 m_startPosition;
        private Vector3 m_endPosition;

        private float m_positionY;

        public float positionY {
            set {
                m_positionY = value;
            }
        }

        public void SetPositionX (float startX, float endX) {
            // This y is a placeholder: Update overwrites it with m_positionY every frame, so only
            // x and z = 1 are kept.
            int smallY = -10000;
            m_startPosition = new Vector3(startX, smallY, 1);
            m_endPosition = new Vector3(endX, smallY, 1);
        }

        private void Update () {
            LineRenderer line = GetComponent<LineRenderer>();

            line.SetVertexCount(2);
            m_startPosition.y = m_positionY;
            m_endPosition.y = m_positionY;
            line.SetPosition(0, m_startPosition);
            line.SetPosition(1, m_endPosition);
        }
    }
}
