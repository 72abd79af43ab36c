/*
 * Draws a SinusEquation as a 1000-point LineRenderer polyline, recomputing every vertex on each
 * enabled update from the equation's current coefficients. Points are sampled at x = i·π/100,
 * scaled by currentScale, offset by the start position, and placed on one z plane. While isPlaying
 * is set, a falling phase offset is added so that the wave appears to move.
 */
namespace Module022
{
    using UnityEngine;

    [RequireComponent(typeof(LineRenderer))]
    public class SinusWaveController : AbstractController
    {
        /// <summary>
        /// This is the vertex count set on the LineRenderer in Start, and OnEnabledUpdate writes
        /// exactly this many positions, spanning x from 0 to 999π/100, about 31.4.
        /// </summary>
        private const int lines = 1000;
        private const int SINUS_WAVE_COUNT = 5;
        private const float STEP = Mathf.PI / 100;
        private const float m_animationSpeed = 0.0003f;

        private float m_zPosition = 0.9f;

        public SinusEquation sinusEquation;

        public bool isZoomIn;
        public float currentScale;

        private float m_playCounter;
        private bool m_isPlaying;
        private LineRenderer m_lineRenderer;
        private Vector3 m_startPosition;

        public bool isPlaying
        {
            get 
            {
                return m_isPlaying;
            }

            set
            {
                m_isPlaying = value;
                if (m_isPlaying)
                {
                    // Turning playback on restarts the phase from 0.
                    m_playCounter = 0;
                }
            }
        }

        public void SetStartPosition(Vector3 position)
        {
            m_startPosition = position;
        }

        public void SetColor(Color color)
        {
            this.gameObject.GetComponent<LineRenderer>().SetColors(color, color);
            this.gameObject.GetComponent<LineRenderer>().material.color = color;
        }

        public float GetNormalSinusHeight()
        {
            // In sine mode this gives sin(π/2) = 1, and in cosine mode it gives cos(π/2), about 0.
            return SinusEquationYValue(Mathf.PI / 2, 1, 1, 0, 0, 0);
        }

        public float GetNormalSinusWidth()
        {
            return Mathf.PI;
        }

        public void SetLock(bool isLock)
        {
            sinusEquation.SetLock(isLock);
        }

        public void Reset()
        {
            sinusEquation.ResetToDefault();
        }

        public void SetZPosition(float z)
        {
            m_zPosition = z;
        }

        protected override void Start()
        {
            base.Start();
            
            // OnChangeEnableState and OnEnabledUpdate both use the renderer cached here.
            m_lineRenderer = this.gameObject.GetComponent<LineRenderer>();
            m_lineRenderer.SetVertexCount(lines);
            m_lineRenderer.SetWidth(0.05f, 0.05f);
        }

        protected override void OnChangeEnableState(bool isEnabled)
        {
            m_lineRenderer.enabled = isEnabled;
        }

        protected override void OnEnabledUpdate()
        {
            for (int i = 0; i < lines; i++)
            {
                var x = i * STEP;
                // AnimationTimeValue is called once per vertex, so while playing, the phase falls
                // by 0.0003 from one vertex to the next and by 0.3 over a full pass.
                var y = SinusEquationYValue(x, sinusEquation.a.value, sinusEquation.b.value, sinusEquation.c.value, sinusEquation.d.value, AnimationTimeValue());
                var ss = x * currentScale + m_startPosition.x;
                var ssy = y * currentScale + m_startPosition.y;
                m_lineRenderer.SetPosition(i, new Vector3(ss, ssy, m_zPosition));
            }
        }

        private float SinusEquationYValue(float x, float a, float b, float c, float d, float timeSeed)
        {
            if (GameController.Instance.mode == GameController.GoniometryMode.COSINUS)
            {
                return a * Mathf.Cos(x * b + c + timeSeed) + d;
            }

            return a * Mathf.Sin(x * b + c + timeSeed) + d;
        }

        private float AnimationTimeValue()
        {
            if (isPlaying)
            {
                // Decrements the counter and returns the new value in one step.
                return m_playCounter -= m_animationSpeed;
            }

            return 0f;
        }
    }
}
