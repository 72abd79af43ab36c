/*
 * Holds the grid's prefabs, line widths and two label colors; the character and drag code use
 * color for idle labels and selectedColor for the current one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module014
{
    public class AiMModule014GridController: MonoBehaviour
    {
        public GameObject mainLinePrefab;
        public GameObject subLinePrefab;
        public GameObject subLineTextPrefab;
        public Color color;
        public Color selectedColor;
        public float lineWidth = .06f;
        public float subLineWidth = .04f;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
