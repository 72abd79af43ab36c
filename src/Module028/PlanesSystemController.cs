/*
 * Builds the 4 by 4 board for whichever level object is active when this component is enabled. The
 * level's matrix is created and its ground numbers are reset first. Each cell plane is then
 * instantiated, positioned, given its indices and pushed as the bottom item of its matrix stack,
 * which the level's cube stacking relies on. While placing cells it also moves the camera pivot
 * near the board's middle, adds a side plate at the middle of each edge, and draws white grid
 * lines between rows and columns.
 */
using UnityEngine;

namespace Module028
{
    public class PlanesSystemController : MonoBehaviour
    {
        public GameObject PlanePrefab;
        public GameObject LineGO;
        public GameObject GamePlay;
        public GameObject MiddleOfPlanes;
        public GameObject SidePlane;

        private int countOfVerticalPlanes = 4;
        private int countOfHorizontalPlanes = 4;

        // Use this for initialization
        void OnEnable()
        {
            Create();
        }

        public void Create()
        {
            GamePlay = GameObject.Find("GamePlayLevel1");
            if (GamePlay == null)
                GamePlay = GameObject.Find("GamePlayLevel2");
            if (GamePlay == null)
                GamePlay = GameObject.Find("GameLearn");
            // With no active level there is nothing to attach the board to, so nothing is built.
            if (GamePlay == null)
                return;
            GamePlay.GetComponent<GameController>().CreateMatrix(countOfHorizontalPlanes, countOfHorizontalPlanes);
            GamePlay.GetComponent<GameController>().SetGroundPlane();

            Vector3 scale = PlanePrefab.transform.localScale;
            for (int i = 0; i < countOfVerticalPlanes; i++)
            {
                for (int j = 0; j < countOfHorizontalPlanes; j++)
                {
                    GameObject plane = GameObject.Instantiate(PlanePrefab) as GameObject;
                    PlaneController newPlane = plane.GetComponent<PlaneController>();
                    // A cell is the prefab scale times 10 wide plus a 0.5 gap, and the position is
                    // the cell center; with scale 1, column 2 lands at x = 2*10 + 2*0.5 = 21.
                    newPlane.SetPosition(j * scale.x * 10.0f + j * 0.5f, 1f, i * scale.z * 10.0f + i * 0.5f);
                    newPlane.indexI = i;
                    newPlane.indexJ = j;
                    newPlane.CountOfCubes = 0;
                    GamePlay.GetComponent<GameController>().PushToMtrix(i, j, plane);

                    // For cell (1,1), the pivot goes half a cell past its center in x and z. With
                    // scale 1 that is (15.5, 1, 15.5), which is 0.25 short of the true middle at
                    // 15.75 because half the gap is not counted. SetCamera runs only after the
                    // pivot has moved.
                    if (i + 1 == countOfVerticalPlanes / 2 && j + 1 == countOfHorizontalPlanes / 2)
                    {
                        Vector3 position = new Vector3(plane.transform.position.x + scale.x * 10.0f / 2.0f, 1f, plane.transform.position.z + scale.z * 10.0f / 2.0f);
                        MiddleOfPlanes.transform.position = position;
                        GamePlay.GetComponent<GameController>().SetCamera();
                    }
                    else if (j + 1 == countOfHorizontalPlanes / 2 && i == 0)
                    {
                        // Column 1 of row 0: the front plate goes half a cell right of this center
                        // and one full cell before it, at (15.5, 1, -10) with scale 1.
                        Vector3 position = new Vector3(plane.transform.position.x + scale.x * 10.0f / 2.0f, 1f, plane.transform.position.z - scale.z * 10.0f);
                        // Plates along x are 4 wide and 0.5 deep; the left and right plates swap
                        // these.
                        Vector3 scaleSP = new Vector3(4f, 1f, 0.5f);
                        GameObject go = GameObject.Instantiate(SidePlane) as GameObject;
                        go.GetComponent<SidePlaneController>().SetPosition(position);
                        go.GetComponent<SidePlaneController>().SetSide(SidePlaneController.Sides.Front);
                        go.transform.localScale = scaleSP;
                        GamePlay.GetComponent<GameController>().AddSidePlane(go);
                    }
                    else if (j + 1 == countOfHorizontalPlanes / 2 && i + 1 == countOfHorizontalPlanes)
                    {
                        // Column 1 of the last row: the same offset mirrored in z for the tail
                        // plate beyond the far edge.
                        Vector3 position = new Vector3(plane.transform.position.x + scale.x * 10.0f / 2.0f, 1f, plane.transform.position.z + scale.z * 10.0f);
                        Vector3 scaleSP = new Vector3(4f, 1f, 0.5f);
                        GameObject go = GameObject.Instantiate(SidePlane) as GameObject;
                        go.GetComponent<SidePlaneController>().SetPosition(position);
                        go.GetComponent<SidePlaneController>().SetSide(SidePlaneController.Sides.Tail);
                        go.transform.localScale = scaleSP;
                        GamePlay.GetComponent<GameController>().AddSidePlane(go);
                    }
                    else if (i + 1 == countOfHorizontalPlanes / 2 && j == 0)
                    {
                        // Row 1, column 0: the left plate goes one cell left of this cell and half
                        // a cell up in z.
                        Vector3 position = new Vector3(plane.transform.position.x - scale.x * 10.0f, 1f, plane.transform.position.z + scale.z * 10.0f / 2.0f);
                        Vector3 scaleSP = new Vector3(0.5f, 1f, 4f);
                        GameObject go = GameObject.Instantiate(SidePlane) as GameObject;
                        go.GetComponent<SidePlaneController>().SetPosition(position);
                        go.GetComponent<SidePlaneController>().SetSide(SidePlaneController.Sides.Left);
                        go.transform.localScale = scaleSP;
                        GamePlay.GetComponent<GameController>().AddSidePlane(go);
                    }
                    else if (i + 1 == countOfHorizontalPlanes / 2 && j + 1 == countOfHorizontalPlanes)
                    {
                        // Row 1, last column: the mirrored offset in x for the right plate.
                        Vector3 position = new Vector3(plane.transform.position.x + scale.x * 10.0f, 1f, plane.transform.position.z + scale.z * 10.0f / 2.0f);
                        Vector3 scaleSP = new Vector3(0.5f, 1f, 4f);
                        GameObject go = GameObject.Instantiate(SidePlane) as GameObject;
                        go.GetComponent<SidePlaneController>().SetPosition(position);
                        go.GetComponent<SidePlaneController>().SetSide(SidePlaneController.Sides.Right);
                        go.transform.localScale = scaleSP;
                        GamePlay.GetComponent<GameController>().AddSidePlane(go);
                    }
                }
                // Lines are drawn only between rows, so rows 0 to 2 each add one line along x and
                // one along z, six lines in total.
                if (i != countOfHorizontalPlanes - 1)
                {
                    CreateLine(0, (scale.x) * 10.0f, i);
                    CreateLine(1, (scale.x) * 10.0f, i);
                }
            }
            // Called only after all cells, plates and lines exist.
            GamePlay.GetComponent<GameController>().SetButtons();
        }

        /// <summary>
        /// Draws one line through the middle of the gap after the given row or column. Direction 0
        /// runs along x at a fixed z; any other value runs along z at a fixed x.
        /// </summary>
        private void CreateLine(int direction, float planeSize, float index)
        {
            GameObject go = GameObject.Instantiate(LineGO) as GameObject;
            LineRenderer line = go.GetComponent<LineRenderer>();
            Vector3 v1, v2;
            if (direction == 0)
            {
                // Gap center example: with planeSize 10 and index 0, row 0 spans -5 to 5 and row 1
                // starts at 5.5, so z = 0.25 + 5 = 5.25. The far end, 10*4 - 5 + 1.5 + 0.25 =
                // 36.75, lies just past the last cell's edge at 36.5.
                v1 = new Vector3(-planeSize / 2.0f, 1f, planeSize * index + index * 0.5f + 0.25f + planeSize / 2.0f);
                v2 = new Vector3(planeSize * countOfHorizontalPlanes - planeSize / 2.0f + (countOfHorizontalPlanes - 1) * 0.5f + 0.25f, 1f, planeSize * index + index * 0.5f + 0.25f + planeSize / 2.0f);
            }
            else
            {
                v1 = new Vector3(planeSize * index + index * 0.5f + 0.25f + planeSize / 2.0f, 1f, -planeSize / 2.0f);
                v2 = new Vector3(planeSize * index + index * 0.5f + 0.25f + planeSize / 2.0f, 1f, planeSize * countOfHorizontalPlanes - planeSize / 2.0f + (countOfHorizontalPlanes - 1) * 0.5f + 0.25f); ;
            }
            line.SetColors(Color.white, Color.white);
            line.SetWidth(0.5f, 0.5f);
            line.SetPosition(0, v1);
            line.SetPosition(1, v2);
            // Parents the line under Lines and registers it with the level controller.
            go.transform.parent = GameObject.Find("Lines").transform;
            GamePlay.GetComponent<GameController>().AddLine(go);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
