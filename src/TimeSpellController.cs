/*
 * Spawns a pooled time-spell effect under this object and sends it from a screen position toward
 * TMinusTransform. Awake caches the UIRoot found in this object's parents, which each spawned
 * effect needs to convert screen pixels into UI units.
 */
using UnityEngine;

public class TimeSpellController : Singleton<TimeSpellController>
{
	public GameObject Effect;
	public Transform TMinusTransform;
    private UIRoot uiRoot;

    void Awake()
    {
        uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
    }

	public void Activate(Vector3 screenPos)
	{
		var obj = PoolManager.Spawn(Effect);

		obj.transform.parent = transform;
		obj.transform.position = transform.position;
		obj.transform.localScale = transform.localScale;

		var particle = obj.GetComponent<TimeSpellEffect>();

        // Both fields must be assigned before Activate, which reads them straight away; if the
        // Effect prefab has no TimeSpellEffect, GetComponent returns null and this line throws.
        particle.uiRoot = uiRoot;
		particle.TMinusTransform = TMinusTransform;
		particle.Activate(screenPos);
	}
}
