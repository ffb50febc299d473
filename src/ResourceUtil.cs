/*
 * Logs the names of loaded objects of a type, numbered by array index, skipping unnamed ones.
 */
using System;
using UnityEngine;

public class ResourceUtil
{
	public static void ListByType (Type type)
	{
		UnityEngine.Object[] objects = Resources.FindObjectsOfTypeAll(type);
		String output = string.Empty;
		for(int i=0;i<objects.Length;i++){
			if (objects[i].name == string.Empty) { continue; }
			output = output + i.ToString() + ". " + objects[i].name + "\n";
			// Only index 500 flushes early; everything after it goes into the final log.
			if (i == 500) 
			{
				Debug.Log(output);
				output = string.Empty;
			}
		}
		Debug.Log(output);
	}
}
