/*
 * Debug panel: buttons at the right screen edge spawn the chicken, box or static box prefab at a
 * random x, and a fourth button pushes every box with a random velocity. OnGUI refills arr from
 * the three fields on each call. Update then rebuilds lens, counting the objects whose name equals
 * each prefab's.
 */
using UnityEngine;
using System;

[System.Serializable]
public class _TestEdit : MonoBehaviour
{
	public GameObject chicken;
	public GameObject box;
	public GameObject staticBox;
	
	public int[] lens = new int[5];
	
	public GameObject[] arr = new GameObject[5];
	public object[] objs;
	

	
	public void Update ()
	{
		lens = new int[5];
		for(int i=0; i<arr.Length; i++)
			if(arr[i] != null)
			{
				objs = FindObjectsOfType(arr[i].GetType());
				foreach(object o in objs)
					if((o as GameObject).name == arr[i].name)
						lens[i]++;
			}
	}
	
	public void OnGUI ()
	{
		int wt = 0; // x
		int ht = 0; // y
		int width = 100;
		int height = 100;
		// The buttons sit at y = 0, 130, 260 and 390, and being 100 high they leave 30 pixel gaps.
		int bias = 130;
	
		GameObject go = null;
		
		arr[0] = chicken;
		arr[1] = box;
		arr[2] = staticBox;
			if(GUI.Button(new Rect(wt+Screen.width-width,ht+bias*0,width,height),"Chicken:\n"+lens[0]))
			{
				go = Instantiate(arr[0],new Vector3(UnityEngine.Random.Range(-10,10),5,0),Quaternion.identity) as GameObject;
				// Renamed without the clone suffix so that Update's name match counts it.
				go.name = arr[0].name;
			}
			if(GUI.Button(new Rect(wt+Screen.width-width,ht+bias*1,width,height),"BOX:\n"+lens[1]))
			{
				go = Instantiate(arr[1],new Vector3(UnityEngine.Random.Range(-10,10),5,0),Quaternion.identity) as GameObject;
				go.name = arr[1].name;
			}
			if(GUI.Button(new Rect(wt+Screen.width-width,ht+bias*2,width,height),"STATIC BOX:\n"+lens[2]))
			{
				go = Instantiate(arr[2],new Vector3(UnityEngine.Random.Range(-1,1),0,0),Quaternion.identity) as GameObject;
				go.name = arr[2].name;
			}
			
		int i;
		if(GUI.Button (new Rect(wt+Screen.width-width,ht+bias*3,width,height),"MOVING"))
		{
			// Index 1 is the box; each axis gets an integer from -10 to 9.
			i = 1;
			if(arr[i] != null)
				{
					objs = FindObjectsOfType(arr[i].GetType());
					foreach(object o in objs)
						if((o as GameObject).name == arr[i].name)
							(o as GameObject).rigidbody.velocity += new Vector3(UnityEngine.Random.Range(-10,10),UnityEngine.Random.Range(-10,10),UnityEngine.Random.Range(-10,10));
				}
		}	
	}
}
