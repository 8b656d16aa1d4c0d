/*
 * Generic base that keeps one scene-persistent instance of T. Instance lazily finds an existing
 * object of type T and logs an error if none exists. Awake registers the first instance, marks it
 * DontDestroyOnLoad, and destroys the GameObject of any later duplicate.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{

    static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    Debug.LogError(typeof(T) + "がシーンに存在しません。");
                }
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        //宣言有無のチェック
        CheckInstance();
    }

    protected bool CheckInstance()
    {
        if (instance == null)
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
            return true;
        }
        else if (Instance == this)
        {
            DontDestroyOnLoad(gameObject);
            return true;
        }
        Destroy(gameObject);
        return false;
    }
}
