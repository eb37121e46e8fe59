/*
 * Defines a component whose Start and Update callbacks do no work.
 */
using UnityEngine;

public class Destroy : MonoBehaviour 
{
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
}
