/*
 * Update returns its input unchanged, and Init does nothing.
 */
using UnityEngine;

public class ExpoFiltr  {
	
	public float K = 0.5f;
	
	public void Init (Vector3 input) {
	}
	
	public Vector3 Update (Vector3 input) {
		return input;
	}
}
