/*
 * Runs level 2, where the game fills the board instead of the player. CreateCube does nothing
 * unless canCreateCube is set, and only ResetMatrix sets it, around each of its own calls, so
 * clicks forwarded from the cell planes are ignored. Each grid cell's stack has its base plane at
 * the bottom. ResetMatrix pops every cube above that plane and refills the cell with a random 0 to
 * 4 cubes. Each cell's ground number cycles from 0 to 4 and is kept both in privateGroundPlane and
 * in the GroundPlane text labels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Module028
{
    public class GamePlayLevel2Controller : GameController
    {
        private bool canCreateCube;
        private void OnEnable()
        {
            isCameraMoving = false;
            isMouseDown = false;
            isInicialized = false;
            SetTime();
            Message.SetActive(true);
            BuildAndDeleteButton.SetActive(false);
            CheckButton.interactable = true;
        }
        public override void CreateCube(int i, int j, GameObject plane)
        {
            if (canCreateCube)
            {
                // The stack holds the base plane plus at most 4 cubes, so a Count of 5 means the
                // column is full.
                if (matrix[i, j].Count > 4)
                    return;
                GameObject newGO = GameObject.Instantiate(CubePrefab) as GameObject;
                newGO.transform.parent = GameObject.Find("Cubes").transform;
                // A Count of 1 means only the plane is present, so the first cube sits 2.5 above
                // the plane with order 1. Later cubes go 5 above the current top and take the
                // Count from before the push as their order, so the third cube gets 3.
                if (matrix[i, j].Count == 1)
                {
                    newGO.GetComponent<CubeController>().CubeOrder = matrix[i, j].Count;
                    newGO.transform.position = new Vector3(plane.transform.position.x, plane.transform.position.y + 2.5f,
                        plane.transform.position.z);
                    PushToMtrix(i, j, newGO);
                }
                else
                {
                    GameObject go = matrix[i, j].Peek();
                    newGO.transform.position = new Vector3(go.transform.position.x, go.transform.position.y + 5f,
                        go.transform.position.z);
                    newGO.GetComponent<CubeController>().CubeOrder = matrix[i, j].Count;
                    PushToMtrix(i, j, newGO);
                    newGO.GetComponent<CubeController>().SetColor(false);
                }
                newGO.GetComponent<CubeController>().BasePlane = plane;
            }
        }
        public override void RiseCoordinate(int Iindex, int Jindex)
        {
            int groundPlate = privateGroundPlane[Iindex, Jindex];
            // Cycles 0, 1, 2, 3, 4 and then back to 0.
            if (groundPlate > 3)
                groundPlate = 0;
            else
                groundPlate++;
            privateGroundPlane[Iindex, Jindex] = groundPlate;
            // Labels are laid out four per row, so cell (1,2) maps to label 6.
            GroundPlane[Iindex * 4 + Jindex].text = groundPlate.ToString();
        }
        public override void SetGroundPlane()
        {
            // Every label is set to zero and then parsed back, so privateGroundPlane starts as all
            // zeros.
            for (int i = 0; i < GroundPlane.Length; i++)
                GroundPlane[i].text = 0.ToString();
            privateGroundPlane = new int[Dimensions, Dimensions];
            for (int i = 0; i < Dimensions; i++)
            {
                for (int j = 0; j < Dimensions; j++)
                {
                    privateGroundPlane[i, j] = int.Parse(GroundPlane[i * 4 + j].text);
                }
            }
        }
        protected override void ResetMatrix()
        {
            for (int i = 0; i < Dimensions; i++)
            {
                for (int j = 0; j < Dimensions; j++)
                {
                    while (matrix[i, j].Count > 1)
                    {
                        GameObject go = matrix[i, j].Pop();
                        go.GetComponent<CubeController>().DeleteCube();
                    }
                    if (matrix[i, j].Count > 0)
                    {
                        GameObject go1 = matrix[i, j].Peek();
                        // Random.Range with int bounds excludes the upper bound, giving 0 to 4
                        // cubes, which matches the 4-cube limit in CreateCube.
                        int count = UnityEngine.Random.Range(0, 5);
                        for (int ii = count; ii > 0; ii--)
                        {
                            canCreateCube = true;
                            CreateCube(i, j, go1);
                            canCreateCube = false;
                        }
                    }
                }
            }
        }
    }
}
