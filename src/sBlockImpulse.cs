/*
 * Sets a 2D rigidbody's velocity once at start; the z component is dropped.
 */
using UnityEngine;

public class sBlockImpulse : MonoBehaviour
{
    public Vector3 startVelocity; 
	    // Use this for initialization
	    void Start () {
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        body.velocity = startVelocity;
	}
	
}
