/*
 * Draws a horizontal number axis in front of the parent camera: one main line across the full
 * viewport width at height 0.15, plus a short vertical tick with a text label for each integer in
 * a range. RenderAxis builds all of it under a new "Lines Wrapper" child. It reads prefabs, colour
 * and line width from the AiMModule014GridController on the parent, and stores the tick labelled 0
 * in startTile so callers can place a character there. restart destroys what the previous
 * RenderAxis built and is called before the next RenderAxis.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Module014{
	public class AiMModule014GridDrawer : MonoBehaviour {
		
									
		private LineRenderer m_lineRenderer;
		private Camera playCam;
		
		/// <summary>
		/// Holds every tick object that RenderAxis creates; restart destroys the objects listed
		/// here.
		/// </summary>
		public List<GameObject> linesArray;
		
		private Vector3 startSubPos;
		private Vector3 endSubPos;
		
		private GameObject lineWrapper;
		public int numAxisP;
		public int startAxisP;
		
		private GameObject mainLine;
		/// <summary>
		/// Set only when a tick is labelled 0; for a range that does not include 0 it keeps its
		/// previous value.
		/// </summary>
		public GameObject startTile;

		void  Start (){


		}
		
		public void restart (){
			if(linesArray.Count > 0 ){
				foreach(GameObject gameObject in linesArray){
					GameObject.Destroy(gameObject);
				}
			}
			// mainLine marks that an axis exists; destroying the wrapper also removes any children
			// still attached to it.
			if( mainLine ){
				GameObject.Destroy(mainLine);
				GameObject.Destroy(lineWrapper);
			}
		}
		
		//function for rendering axis
		public void  RenderAxis ( int numAxis  ,   int startAxis  ){
			// The axis shows startAxis to startAxis+numAxis inclusive, which is numAxis+1 ticks.
			numAxisP = numAxis;
			startAxisP = startAxis;	
			lineWrapper = new GameObject ("Lines Wrapper");
			playCam =   transform.parent.GetComponent<Camera>();
			lineWrapper.transform.parent = transform ;

			
			mainLine = (GameObject) 	GameObject.Instantiate (transform.parent.GetComponent<AiMModule014GridController>().mainLinePrefab ); 
			mainLine.name = "Main Line";
			
			mainLine.transform.parent = lineWrapper.transform;

			//dynamic initialization
			m_lineRenderer = mainLine.GetComponent<LineRenderer>();
			m_lineRenderer.material.color = transform.parent.GetComponent<AiMModule014GridController>().color;
			m_lineRenderer.SetColors(transform.parent.GetComponent<AiMModule014GridController>().color, transform.parent.GetComponent<AiMModule014GridController>().color);
			m_lineRenderer.SetWidth(transform.parent.GetComponent<AiMModule014GridController>().lineWidth, transform.parent.GetComponent<AiMModule014GridController>().lineWidth);
			m_lineRenderer.SetVertexCount (2);
			
			//main line just has 2 points (start, end)

			Vector3 startPos = playCam.ViewportToWorldPoint(new Vector3(0,0.15f, 0.5f));
			Vector3 endPos = playCam.ViewportToWorldPoint(new Vector3(1,0.15f, 0.5f));
			
			// Viewport z is the distance from the camera: the main line sits at 0.5 and the ticks
			// at 0.4, so the ticks are nearer the camera.
			m_lineRenderer.SetPosition(0, startPos);
			m_lineRenderer.SetPosition(1, endPos);
			
			
			// Viewport x is i/(numAxis+6), which leaves three empty slots on each side. With
			// numAxis 20 and startAxis -10, i runs 3..23, x runs from 3/26≈0.115 to 23/26≈0.885,
			// labels run -10..10, and the tick at i=13 (x=0.5) is labelled 0.
			for (int i = 3; i <= numAxis+3; i++) {
				GameObject subLineElement = (GameObject) GameObject.Instantiate (transform.parent.GetComponent<AiMModule014GridController>().subLinePrefab ); 
				
				subLineElement.transform.position = playCam.ViewportToWorldPoint(new Vector3(i* (1.0f/(numAxis+6) ),0.15f, 0.4f));
				subLineElement.name = ( startAxis+i -3 ). ToString();
				
				if((startAxis+i -3) == 0){
					startTile = subLineElement;
				}
				
				subLineElement.transform.parent = lineWrapper.transform;
			
				//dynamic initialization
				LineRenderer subLine = subLineElement.GetComponent<LineRenderer>();
				subLine.material.color = transform.parent.GetComponent<AiMModule014GridController>().color;
				subLine.SetColors(transform.parent.GetComponent<AiMModule014GridController>().color, transform.parent.GetComponent<AiMModule014GridController>().color);
				subLine.SetWidth(transform.parent.GetComponent<AiMModule014GridController>().lineWidth, transform.parent.GetComponent<AiMModule014GridController>().lineWidth);
				subLine.SetVertexCount (2);
				
				
				// Each tick spans viewport y 0.13 to 0.17, centred on the main line at 0.15.
				startSubPos = playCam.ViewportToWorldPoint(new Vector3(i* (1.0f/(numAxis+6)),0.17f, 0.4f));
				endSubPos = playCam.ViewportToWorldPoint(new Vector3(i* (1.0f/(numAxis+6)),0.13f, 0.4f));
				subLine.SetPosition(0, startSubPos);
				subLine.SetPosition(1, endSubPos);
				
				GameObject subLineText = (GameObject) GameObject.Instantiate (transform.parent.GetComponent<AiMModule014GridController>().subLineTextPrefab ); 
				subLineText.transform.parent = subLineElement.transform;
				
				// The label sits 0.3 units below the tick's origin, in the tick's local space.
				subLineText.transform.localPosition =  new Vector3(0,-0.3f,0);
				
				subLineText.GetComponent<TextMesh>().text = ( startAxis+i -3 ). ToString();
				
				
				linesArray.Add(subLineElement);
			}

		}
		
		
		
			

	}
}
