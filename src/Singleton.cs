using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class Singleton<T> : ZComponentBase where T : Singleton<T>
{
    private static T _instance;
    private static bool _isDestroyed = false;

    public Singleton()
    {
        if (null != _instance)
        {
            Debug.LogError("Singleton " + typeof(T).GetType() + " duplicated");
        }
        _instance = this as T;
    }

    public static T Instance
    {
        get
        {
            if (_isDestroyed)
            {
                return null;
            }
            if (null == _instance)
            {
                GameObject gameObject = new GameObject();
                _instance = gameObject.AddComponent<T>();
                gameObject.name = typeof(T).ToString();
            }
            return _instance;
        }
    }

    protected virtual void OnDestroy()
    {
        _isDestroyed = true;
    }

    //为单例对象添加脚本。
    public ContT Create<ContT>() where ContT : MonoBehaviour
    {
        return gameObject.AddComponent<ContT>();
    }
}
