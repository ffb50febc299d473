/*
 * Keeps one session object across scene loads, holding the login flag and user data; Init creates
 * it only when none exists or can be found in the scene.
 */
using UnityEngine;

public class AltaLorSession : Singleton<AltaLorSession>
{
    public bool LoggedIn;
    public UserJson User;

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    /// <summary>
    /// Make sure to call this function right away to create the Singleton.
    /// </summary>
    public static void Init()
    {
        if (!InstanceExists())
        {
            Create();
        }
    }

    private static bool InstanceExists()
    {
        if(instance != null)
        {
            return true;
        }

        // An instance already placed in a scene is adopted here, so Init does not add a second
        // one.
        instance = (AltaLorSession)FindObjectOfType(typeof(AltaLorSession));

        return instance != null;
    }

    private static void Create()
    {
        GameObject singletonObject = new GameObject("AltaLorSession");
        singletonObject.AddComponent("AltaLorSession");
    }
}
