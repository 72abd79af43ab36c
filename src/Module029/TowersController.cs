/*
 * Builds and removes a level's cube towers. CreateTowers stacks 0 to 4 cubes on each cell of a 4×4
 * grid under the scene object named Cubes and records each height in resultTable, which
 * GameController reads through GetResultTable. CreateGround adds one ground plane under the object
 * named Ground, and DestroyTowers and DestroyGround remove what the create methods made.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Module029
{
    public class TowersController : MonoBehaviour
    {
			public GameObject GroundPlanePrefab;
			public GameObject CubePrefab;
			private int NumberOfCubes = 4;
		    private GameObject Ground;
			private GameObject CubesParent;
			private GameObject GroundParent;
		    internal Stack<GameObject>[,] Cubes;
			private int[,] resultTable;

			public void CreateGround()
			{
				GroundParent = GameObject.Find ("Ground");
				Ground = Instantiate (GroundPlanePrefab);
				Ground.transform.position = new Vector3 (0f,0f);
				Ground.transform.parent = GroundParent.transform;
			}

			public void CreateTowers()
			{
				float X = -15.0f;
				float Z = 0f;
				CubesParent = GameObject.Find ("Cubes");
				Cubes = new Stack<GameObject>[NumberOfCubes, NumberOfCubes];
				resultTable = new int[NumberOfCubes, NumberOfCubes];

				for (int i = 0; i < NumberOfCubes; i++) 
				{
					for (int j = 0; j < NumberOfCubes; j++) 
					{
						// Random.Range with int arguments excludes the maximum, so k runs from 0
						// to 4.
						int k = Random.Range (0, 5);
						Cubes [i, j] = new Stack<GameObject> ();
						for (int q = 0; q < k; q++) 
						{
							GameObject Cube = Instantiate (CubePrefab);
							// Towers are 10 units apart starting at -15, with column j along x and
							// row i along z. Cube q rests on the one below, its centre at (q +
							// 0.5) cube heights.
							Cube.transform.position = new Vector3 (X + j * (10 + Z), q * Cube.transform.localScale.y + Cube.transform.localScale.y / 2, X + i * (10 + Z));
							Cubes [i, j].Push (Cube);
							Cube.transform.parent = CubesParent.transform;
						}
						resultTable [i, j] = Cubes [i, j].Count;
					}
				}
			}

			public int[,] GetResultTable()
			{
				return resultTable;
			}

			public void DestroyTowers()
			{
				for (int i = 0; i < NumberOfCubes; i++) 
				{
					for (int j = 0; j < NumberOfCubes; j++) {
						foreach(GameObject q in Cubes[i, j])
						{
							Destroy (q);
						}
					}
				}
			}

			public GameObject GetGround()
			{
				return Ground;
			}

			public void DestroyGround()
			{
				Destroy (Ground);
			}

			// Update is called once per frame
			void Update ()
			{

			}
    }
}
