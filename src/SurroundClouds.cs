/*
 * Each frame, moves this object over the "God" object's x and z, keeping its own height.
 */
using UnityEngine;

public class SurroundClouds : MonoBehaviour {

	GameObject theGod;

	void Start () 
	{
		theGod = GameObject.Find ("God");
	}

	void Update () 
	{
		transform.position = new Vector3 (theGod.transform.position.x,transform.position.y, theGod.transform.position.z);
	}
}
