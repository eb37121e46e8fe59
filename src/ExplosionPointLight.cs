/*
 * Gives a spawned point light a random colour, moves it toward negative z by 1 every 0.02 seconds
 * until it passes -10, and removes it after half a second.
 */
using UnityEngine;
using System.Collections;

public class ExplosionPointLight : MonoBehaviour
{
    void Start ()
    {
        // The integer ranges give 0 to 255 for each channel, alpha included.
        GetComponent<Light>().color = new Color32((byte) Random.Range(0, 256), (byte) Random.Range(0, 256), (byte) Random.Range (0, 256), (byte) Random.Range (0, 256));
        StartCoroutine(IncreasePositionZ());
        Invoke("Destroy", 0.5f);
    }

    IEnumerator IncreasePositionZ()
    {
        // Starting from z = 0, the light takes 11 steps and stops at z = -11.
        while(gameObject.transform.position.z >= -10.0f)
        {
            yield return new WaitForSeconds (0.02f);
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z -1.0f);
        }
    }

    public void Destroy ()
    {
        Destroy(gameObject);
    }
}
