using UnityEngine;

/// <summary>
/// 单例基类：Instance为已经Awake的实例，没有时新建一个
/// </summary>
public class UnitySingleton<T> : MonoBehaviour where T : UnitySingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        instance = (T)this;
    }
}
