using UnityEngine;

/// <summary>
/// if use Singleton as MonnoBehavior parent class and use Awake and OnDestroy
/// </summary>
// вариант с использованием класса Singleton
public partial class Singleton<T>: MonoBehaviour where T : MonoBehaviour
{
    //При создании объекта
    //On object create
	protected void Awake()
	{
        //Убитие дубликатов 
        //Destroy dublicate
        if (_instance != null && _instance != this)
		{
            // Destroys the whole duplicate GameObject at once, so the first instance stays.
            GameObject.DestroyImmediate(transform.gameObject);
			return;
		}
        //Задание значения экземпляра
        //Declare instance
        _instance = this as T;
	}
}
