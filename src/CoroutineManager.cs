/*
 * Keeps one CoroutineManager component reachable through Instance, creating a host GameObject the
 * first time it is read.
 */
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
    public static CoroutineManager Instance
    {
        get 
        {
            if(instance == null) {
                // AddComponent runs Awake before this assignment, so the new component sees a null
                // instance and is not destroyed.
                instance = new GameObject("CoroutineManager").AddComponent<CoroutineManager>();
            }
            return instance;
        }
    }

    private static CoroutineManager instance;

    private void Awake() {
        if(instance != null && instance != this) {
            Destroy(gameObject);
        }
    }
}
