/*
 * Generic self-registering component: Instance finds the scene object of type T, or creates one on
 * a new GameObject if none exists, and caches it in a static field per T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    [SerializeField]
    private bool dontDestroy;

    private static T m_instance = default;
    public static T Instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = FindObjectOfType<T>();
                if(m_instance == null)
                {
                    // Created on demand, so reading Instance never returns null.
                    m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return m_instance;
        }
    }

    /// <summary>
    /// The first object claims the instance and any later duplicate destroys itself.
    /// </summary>
    public virtual void Awake()
    {
        // Instance may already have found this object in the scene before its Awake.
        if(m_instance == null || m_instance == this)
        {
            m_instance = this as T;
            if (dontDestroy)
            {
                // DontDestroyOnLoad only applies to root objects, so the object is unparented
                // first.
                transform.parent = null;
                DontDestroyOnLoad(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
