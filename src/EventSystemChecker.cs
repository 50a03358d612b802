/*
 * At Awake, creates an EventSystem with a forced-active StandaloneInputModule when the scene has
 * none, so UI input has a handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour {

	void Awake ()
	{
		if(!FindObjectOfType<EventSystem>())
		{
			var es = new GameObject("EventSystem");
			es.AddComponent<EventSystem>();
			var sim = es.AddComponent<StandaloneInputModule>();
			sim.forceModuleActive = true;
		}
	}
}
