/*
 * Lazily finds the scene's T on first access and caches it; while none exists, each access
 * searches again and returns null.
 */
using UnityEngine;

public partial class Singleton<T> : MonoBehaviour
where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));
            }

            return _instance;
        }
    }
}
