/*
 * Keeps its object across scene loads.
 */
using UnityEngine;

public class PlayerCrosshairGO : MonoBehaviour {

  void Awake()
  {
    DontDestroyOnLoad(gameObject);
  }
}
