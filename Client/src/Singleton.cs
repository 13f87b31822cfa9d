/// <summary>
/// Creates one shared T on the first read of Instance. Double-checked locking makes concurrent
/// first reads build a single T, and T needs a public parameterless constructor.
/// </summary>
public abstract class Singleton<T> where T : new()
{
    private static T _instance;
    private static object _lock = new object();
    protected Singleton() { }

    public static T Instance
    {
        get
        {
            if (_instance != null) return _instance;
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
            }
            return _instance;
        }
    }
}
