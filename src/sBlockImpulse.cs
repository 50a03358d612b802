using UnityEngine;

public class sBlockImpulse : MonoBehaviour
{
    public Vector3 startVelocity; 
	    // Use this for initialization
	    void Start () {
        // Needs a Rigidbody2D on the same object. Converting to Vector2 drops the z of
        // startVelocity.
        Rigidbody2D rigit = GetComponent<Rigidbody2D>();
        rigit.velocity = startVelocity;
	}
	
}
