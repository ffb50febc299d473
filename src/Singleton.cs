/*
 * Gives each MonoBehaviour subclass a static instance: the first read of Instance searches the
 * scene and caches the result.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
  protected static T instance;

  public static T Instance 
  {
    get 
    {
        if (instance == null) 
        {
      	  instance = (T) FindObjectOfType(typeof(T));
      	 
          if (instance == null) 
          {
            Debug.LogError("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
          }
        }
        return instance;
    }
  }

  public static bool HasInstance 
  {
    get
    {
      // This never searches the scene, so it stays false until Instance or a subclass sets the
      // field.
      return instance != null;
    }
  }
}
