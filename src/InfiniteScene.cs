/*
 * Recycles scene segments: each player entry moves the first segment past the last one by the
 * spacing between the first two, then moves it to the end of the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScene : MonoBehaviour
{

public List<Transform> sceneTFs = new List<Transform> ();


void Start ()
{

}

void Update ()
{

}



void OnTriggerEnter (Collider other)
{
	if (other.gameObject.layer == Data.self.playerLayer) {
		// With segments at z 0, 100 and 200, the first moves to 300 and the list becomes 100, 200,
		// 300; at least two segments are needed.
		sceneTFs [0].position = sceneTFs [sceneTFs.Count - 1].position + sceneTFs [1].position - sceneTFs [0].position;
		sceneTFs.Add (sceneTFs [0]);
		sceneTFs.RemoveAt (0);
	}
}
}
