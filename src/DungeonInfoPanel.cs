/*
 * Shows floor progress and a row of toggle nodes, one per monster, joined by arrows. Awake
 * detaches the node and arrow templates for cloning. Init rebuilds the row, and SetCurrentMon
 * switches on the toggle at an index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DungeonInfoPanel : MonoBehaviour
{
		public Text     textFloor;
		public GameObject  node;
		public GameObject	arrow;
		
		public Transform	nodeParent;
		
		List<Toggle> nodeList;
	
		void Awake ()
		{
				node.GetComponent<Toggle>().isOn = false;
				// Once unparented, the templates are no longer children of nodeParent, so
				// ClearNodes cannot destroy them.
				node.transform.SetParent (null, false);
				arrow.transform.SetParent (null, false);
				
				nodeList = new List<Toggle> ();
		}
		
		public void Init (int floorIndex, int totalFloor, int monCount)
		{
				// floorIndex is zero-based: index 2 of 5 floors reads "Floor: 3 / 5".
				textFloor.text = "Floor: " + (floorIndex + 1) + " / " + totalFloor;
				ClearNodes ();
				InitNodes (monCount);
		}

		public void SetCurrentMon (int index)
		{
				if (index < nodeList.Count) {
						nodeList [index].isOn = true;
				}
		}
		
		private void ClearNodes ()
		{
				while (nodeParent.childCount > 0) {
						Transform child = nodeParent.GetChild (0);
						// Destroy is deferred to the end of the frame, so detaching is what lowers
						// childCount and lets the loop end.
						child.SetParent (null);
						Destroy (child.gameObject);
				}
				nodeList.Clear ();
		}

		private void InitNodes (int nodeCount)
		{
				while (nodeCount > 0) {
						GameObject temp = Instantiate (node);
						temp.transform.SetParent (nodeParent, false);
						nodeList.Add (temp.GetComponent<Toggle> ());
						nodeCount--;
						// Arrows go only between nodes: 3 monsters give node, arrow, node, arrow,
						// node. A count of zero adds nothing, and SetCurrentMon(0) then does
						// nothing.
						if (nodeCount > 0) {
								temp = Instantiate (arrow);
								temp.transform.SetParent (nodeParent, false);
						}
				}
				SetCurrentMon (0);
		}
}
