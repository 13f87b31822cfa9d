using UnityEngine;

public class UnitySingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // An instance already in the scene is used first. Otherwise a hidden object is
                // created that is not saved and survives scene loads.
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    _instance = new GameObject { hideFlags = HideFlags.HideAndDontSave }.AddComponent(typeof(T)) as T;
                }
            }
            return _instance;
        }
    }

    virtual public void Awake()
    {
        // The first instance to wake, or the one Instance already found, is kept. Any other
        // duplicate destroys its whole GameObject.
        if (_instance == null)
        {
            _instance = this as T;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
    }
}
