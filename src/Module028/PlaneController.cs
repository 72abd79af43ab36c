/*
 * A single board cell that passes a left-button release over it to the active level's CreateCube,
 * giving its grid indices and itself as the base plane.
 */
using UnityEngine;

namespace Module028
{
    public class PlaneController : MonoBehaviour
    {
        private GameObject GamePlay;
        //Indexes of the plane in the matrix
        public int indexI { get; set; }
        public int indexJ { get; set; }
        public int CountOfCubes { get; set; }

        // Use this for initialization
        void Start()
        {
            // GameObject.Find returns only active objects, so this picks whichever level is active
            // at start, trying Level1, then Level2, then GameLearn.
            GamePlay = GameObject.Find("GamePlayLevel1");
            if (GamePlay == null)
                GamePlay = GameObject.Find("GamePlayLevel2");
            if (GamePlay == null)
                GamePlay = GameObject.Find("GameLearn");
        }

        public void SetPosition(float x, float y, float z)
        {
            gameObject.transform.position = new Vector3(x, y, z);
            // Groups the cell under the Planes object in the hierarchy.
            gameObject.transform.parent = GameObject.Find("Planes").transform;
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnMouseOver()
        {
            if (Input.GetMouseButtonUp(0))
                CreateCube();
        }

        public void CreateCube()
        {
            GamePlay.GetComponent<GameController>().CreateCube(indexI, indexJ, gameObject);
        }

        public void DeletePlane()
        {
            Destroy(gameObject);
        }
    }
}
