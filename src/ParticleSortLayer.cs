/*
 * On start, copies the configured sorting layer name and order onto this object's particle system
 * renderer, skipping objects with no particle system.
 */
using UnityEngine;

public class ParticleSortLayer : MonoBehaviour
{
    public string sortingLayerName = string.Empty; // Defaults to Default
    public int   sortingOrder     = 0;           // Defaults to 0

    void  Start () {

		if(GetComponent<ParticleSystem>() != null)
		{
	        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayerName;
	        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
		}
    }
}
