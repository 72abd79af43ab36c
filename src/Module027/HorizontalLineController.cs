/*
 * A horizontal grid line that places itself in world space from a screen offset and records its
 * number and whether it is the main axis; DrawLine uses the camera that Awake finds.
 */
using UnityEngine;
using Module026_30;

namespace Module027
{
    public class HorizontalLineController : AbstractHorizontalLineController
    {
        public GameObject numberMain;

        private bool isMainLine;

        public bool IsMainLine
        {
            get { return isMainLine; }
        }

        void Awake()
        {
            transform.parent = GameObject.Find("CoordinateSystemGO(Clone)").transform;
            cam = GameObject.Find("Module027 - Coordinate System").GetComponent<Camera>();
        }

        /// <summary>
        /// Centers the line horizontally at a screen height of half the screen plus position plus
        /// freeSpace / 2, 10 units from the camera; e.g. 800 px, position -120, freeSpace 40 gives
        /// 300 px.
        /// </summary>
        public override void DrawLine(float position, int _number, float freeSpace, bool mainLine)
        {
            number = _number;
            isMainLine = mainLine;

            gameObject.transform.position = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth / 2f, Screen.height / 2 + (position + freeSpace / 2), 10));
            if (mainLine)
            {
                gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, 0.3f, gameObject.transform.localScale.z);
            }
        }
    }
}
