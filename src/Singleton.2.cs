using UnityEngine;

/// <summary>
/// if use Singleton as MonnoBehavior parent class and use Awake and OnDestroy
/// </summary>
// вариант с использованием класса Singleton
public class Singleton<T>: MonoBehaviour where T : MonoBehaviour
{
    //Статическое свойство экземпляра
    //The static instance property
    public static T instance { get; private set; }

    //При создании объекта
    //On object create
	protected void Awake()
	{
        //Убитие дубликатов 
        //Destroy dublicate
        if (instance != null)
		{
            // Destroys the whole duplicate GameObject at once, so the first instance stays.
            GameObject.DestroyImmediate(transform.gameObject);
			return;
		}
        //Задание значения экземпляра
        //Declare instance
        instance = this as T;
	}
}
