/*
 * Keeps one instance of T: Awake records the component, and GetInstance makes a new GameObject
 * with T when none is recorded.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T GetInstance
    {
        get
        {
            // 씬에 없으면 새로 만든다
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this as T;
    }
}
