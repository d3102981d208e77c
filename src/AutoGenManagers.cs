/*
 * Lazily creates one manager of type T on first access to Ins, on its own GameObject named after T
 * under a shared container.
 */
using UnityEngine;

public class AutoGenManagers<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T ins;


    public static T Ins
    {
        get
        {
            if (ins == null)
            {
                // Found by name, so every manager type shares one container; a newly created
                // container survives scene loads.
                GameObject container = GameObject.Find("AutoGenManagers");
                if (container == null)
                {
                    container = new GameObject("AutoGenManagers");
                    DontDestroyOnLoad(container);
                }

                GameObject managerGO = new GameObject(typeof(T).Name);
                managerGO.transform.SetParent(container.transform);
                ins = managerGO.AddComponent<T>();

            }
            return ins;
        }
    }



}
