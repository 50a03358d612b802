/*
 * Makes a star into a pickup: each frame it finds the collider of the Truck singleton, and once
 * its own polygon collider touches it the star stops, fades and grows over half a second, then
 * plays a sound, adds to GameController.countStars, raises eAddStar with 1 and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(PolygonCollider2D))]
public class Star : MonoBehaviour {

    PolygonCollider2D pc;
    Collider2D truck;
    Rigidbody2D rb;
    public static string eAddStar = "eAddStar";

    SpriteRenderer sr;

    // Use this for initialization
    void Start () {
        pc = GetComponent<PolygonCollider2D>();
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();        
    }

    void AddStar()
    {
        // Disabling the collider first makes IsTouching return false, so AddStar is not started
        // again during the half-second tween.
        GetComponent<PolygonCollider2D>().enabled = false;
        rb.velocity = new Vector2(0,0);
        sr.DOFade(0, 0.5f);

        transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.5f).OnComplete(() =>
        {
            if (SoundManager.instance != null)
            {
                SoundManager.PlaySound(SoundManager.newStar);
            }
            GameController.countStars++;
            EventManager.SetEvent(eAddStar, 1);
            DestroyImmediate(gameObject);
        });
    }
    


    // Update is called once per frame
    void Update () {
        if(truck == null && Truck.instance!=null)
        {
            truck = Truck.instance.gameObject.GetComponent<Collider2D>(); 
        }

        if (truck != null)
        {
            if(pc.IsTouching(truck))
            {
                AddStar();
            }
        }
    }
}
