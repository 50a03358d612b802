using UnityEngine;
using UnityEngine.UI;

public class ShowPrice : MonoBehaviour {

    public int indx;
    Text text;

    // Use this for initialization
    void Start () {
        // Caches the Text component on this GameObject.
        text = GetComponent<Text>();
    }

    void OnEnable()
    {
    }

    void OnBillingDataUpdate(object arg)
    {
    }

    void OnDestroy()
    {
    }

}
