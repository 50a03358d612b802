/*
 * Registers this object as the game controller's cargo at start, if a controller exists.
 */
using UnityEngine;

public class Cargo : MonoBehaviour {
    void Start()
    {
        if (GameController.instance != null)
            GameController.instance.cargo = gameObject;
    }
}
