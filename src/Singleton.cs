using UnityEngine;

/// <summary>
/// Finds an existing T in the scene or creates a persistent one on first access.
/// </summary>
public class Singleton<T>  : MonoBehaviour where T : MonoBehaviour
{
    private static object _lock = new object();

    static bool applicationIsQuitting = false;

    private static T _instance;
    public static T Instance
    {
        get
        {
            // Once the application is quitting, every Instance returns null; the flag is static
            // per closed generic type.
            if (applicationIsQuitting)
            {
                return null;
            }
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));

                    // With duplicates present the first found is returned and cached; no object is
                    // created.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = typeof(T).ToString();
                        DontDestroyOnLoad(singleton);
                    }
                }
                return _instance;
            }
        }
    }
    
    /// <summary>
    /// Quitting flips the flag for this T; a destroyed instance is found or created again.
    /// </summary>
    public void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }
}
