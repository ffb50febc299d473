using UnityEngine;

/// <summary>
/// Disables duplicate singleton instances when Unity instantiates all objects in
/// a scene in Edit mode.
/// 
/// IMPORTANT: Make sure to add this script's execution order before your
/// singleton scripts! In Edit > Project Settings > Script Execution Order,
/// add to the list: DisabledOnStart, <your class1>, <your class2>... 
/// </summary>

public class DisabledOnStart : MonoBehaviour
{
    /// <summary>
    /// In play mode the object is deactivated at Start; this must run before singleton scripts so
    /// duplicates are off before they look for an instance.
    /// </summary>
    public void Start()
    {
        if (Application.isPlaying)
        {
            gameObject.SetActive(false);
        }
    }
}
