/*
 * Plain data holder that pairs a 2D rigidbody with a velocity vector.
 */
using UnityEngine;

public class DynamicObject {
	
	public Rigidbody2D rb;
	public Vector2 velocity;

}
