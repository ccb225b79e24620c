//非MonoBehaviour单例，首次访问时创建
public class SingletonNew<T> where T : class, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // The first read creates the object with its parameterless constructor, and later
            // reads return that same object.
            if (null == _instance)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
