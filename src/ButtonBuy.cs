using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Refreshes its view at start, on every enable and when OnBillingEnable is called.
/// </summary>
public class ButtonBuy : MonoBehaviour
{
	void Start()
	{
        UpdateView();
	}

    void OnEnable()
    {
        UpdateView();
    }

	void OnBillingEnable( object arg )
	{
		UpdateView();
	}

	void OnDestroy()
	{
	}

	void UpdateView()
	{
        Button button = GetComponent<Button>();
	}
}
