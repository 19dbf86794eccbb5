/*
 * Passes values from one scene to the next: LoadScene parks the carrier on a new component that
 * lives through the load, and the static CurrentDataCarrier reads it back afterwards. Values sit
 * in a string-keyed dictionary that is created on the first write.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataCarrier
{
    private static DataCarrierComponent CurrntComponent;
    private Dictionary<string, object> Values;

    public static DataCarrier CurrentDataCarrier
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed component as null, so the
            // carrier can no longer be reached once its host is gone.
            if (CurrntComponent != null)
            {
                return CurrntComponent.Current;
            }
            return null;
        }
    }

    public void LoadScene(string sceneName)
    {
        var obj = new GameObject("DataCarrier");
        CurrntComponent = obj.AddComponent<DataCarrierComponent>();
        CurrntComponent.Current = this;
        GameObject.DontDestroyOnLoad(obj);
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    public void putValue(string key, object value)
    {
        if (Values == null)
        {
            Values = new Dictionary<string, object>();
        }
        // An existing key is removed first, so putting the same key again overwrites its value
        // instead of throwing.
        if (Values.ContainsKey(key))
        {
            Values.Remove(key);
        }
        Values.Add(key, value);
    }

    public object getValue(string key)
    {
        if (Values == null || !Values.ContainsKey(key))
        {
            return null;
        }
        return Values[key];
    }
}

public class DataCarrierComponent : MonoBehaviour
{
    [System.NonSerialized]
    public DataCarrier Current;

    void OnDestroy()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLoadScene;
    }

    private void Awake()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLoadScene;
    }

    private void OnLoadScene(UnityEngine.SceneManagement.Scene arg0, UnityEngine.SceneManagement.LoadSceneMode arg1)
    {
        // Moving the host out of the persistent scene and into the active scene ties its lifetime
        // to that scene, so the carrier goes away when that scene is later unloaded.
        UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(gameObject, UnityEngine.SceneManagement.SceneManager.GetActiveScene());
    }
}
