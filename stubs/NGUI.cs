// Stand-in for the NGUI user-interface kit: the UI root's pixel size, the parent lookup and the
// position, alpha and scale tweens, which run over their duration and then send their message.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public float pixelSizeAdjustment = 1f;
}

public static class NGUITools
{
	public static T FindInParents<T>(GameObject gameObject) where T : Component
	{
		for (Transform t = gameObject.transform; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public string callWhenFinished;
	private float elapsed;

	public float factor
	{
		// Linear only, unlike NGUI, which also offers eased curves and looping styles.
		get { return Mathf.Clamp01(duration > 0 ? elapsed / duration : 1f); }
	}

	public void Reset()
	{
		elapsed = 0;
		enabled = true;
	}

	protected void OnEnable()
	{
		Apply(factor);
	}

	protected void Update()
	{
		elapsed += Time.deltaTime;
		Apply(factor);
		if (elapsed < duration) return;
		enabled = false;
		if (!string.IsNullOrEmpty(callWhenFinished)) gameObject.SendMessage(callWhenFinished);
	}

	protected abstract void Apply(float t);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float t)
	{
		transform.localPosition = Vector3.Lerp(from, to, t);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Apply(float t)
	{
		transform.localScale = Vector3.Lerp(from, to, t);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	public float alpha;

	protected override void Apply(float t)
	{
		// Only stored; NGUI's TweenAlpha sets its widget's alpha.
		alpha = Mathf.Lerp(from, to, t);
	}
}
