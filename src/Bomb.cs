/*
 * Explodes the bomb once when any collider on the PlayObjects layer comes within 0.5 units: the
 * bomb sprite is made transparent, five child pieces are detached and flung apart, a particle
 * object is switched on, and half a second later the pieces are frozen.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
    Transform tr;
    Rigidbody2D[] bombPeaces;
    CircleCollider2D bombCollider;
    SpriteRenderer sr;
    public ParticleSystem ps;

	// Use this for initialization
	void Start () {
        tr = transform;
        bombPeaces = GetComponentsInChildren<Rigidbody2D>();
        bombCollider = GetComponent<CircleCollider2D>();
        sr = GetComponent<SpriteRenderer>();
	}

    void StopPieces()
    {
        // Only indices 1 to 5 are treated as pieces; the element at index 0 is left alone.
        for (int i = 1; i < 6; i++)
        {
            bombPeaces[i].isKinematic = true;
            bombPeaces[i].GetComponent<Collider2D>().enabled = false;
        }
    }

    void Impulse(Rigidbody2D body, Vector2 dir)
    {
        body.isKinematic = false;
        body.transform.parent = null;
        body.AddForce(dir * 10, ForceMode2D.Impulse);
        Invoke("StopPieces", 0.5f);
    }

    void Update()
    {
        Collider2D[] objs = Physics2D.OverlapCircleAll(tr.position, 0.5f, 1 << LayerMask.NameToLayer("PlayObjects"));
        // Disabling the collider works as the once-only flag, so later overlaps are ignored.
        if (objs.Length > 0 && bombCollider.enabled)
        {
            bombCollider.enabled = false;
            sr.color =new Color(0, 0, 0, 0);
            Impulse(bombPeaces[1], new Vector2(0, 1));
            Impulse(bombPeaces[2], new Vector2(1, 0));
            Impulse(bombPeaces[3], new Vector2(-1, 0));
            Impulse(bombPeaces[4], new Vector2(1, 1));
            Impulse(bombPeaces[5], new Vector2(-1, 1));
            ps.gameObject.SetActive(true);
        }
    }
}
