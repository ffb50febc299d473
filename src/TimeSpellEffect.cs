/*
 * Animates a pooled effect from a screen point to the timer transform. Activate converts the point
 * into UI units, points the position tween from there to the target's local position, places the
 * effect at the start and rotates it to face the target. TweenFinished resets all three tweens and
 * hands the object back to PoolManager.
 */
using UnityEngine;

public class TimeSpellEffect : MonoBehaviour
{
	private TweenPosition tweenPosition;
	private TweenAlpha tweenAlpha;
	private TweenScale tweenScale;
	public Transform TMinusTransform;

    public UIRoot uiRoot;

	void Awake()
	{
		tweenPosition = GetComponent<TweenPosition>();
		tweenAlpha = GetComponent<TweenAlpha>();
		tweenScale = GetComponent<TweenScale>();
	}
	
	public void Activate(Vector3 screenPos)
	{
		var guiPos = ScreenToGuiPos(screenPos);

		// Setting the world position to the target and reading localPosition back converts the
		// target into this object's parent space, which is the space the tween endpoints use.
		transform.position = TMinusTransform.position;
		var pos = transform.localPosition;
		
		tweenPosition.from = new Vector3(guiPos.x, guiPos.y, 0);	
		tweenPosition.to = new Vector3(pos.x, pos.y, 0);				
		transform.localPosition = guiPos;

		var xDiff = pos.x - guiPos.x;
		var yDiff = pos.y - guiPos.y;
		// Subtracting 90 turns the effect's up axis toward the timer, for example straight up for a
		// target directly above.
		var angle = Mathf.Atan2(yDiff, xDiff) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle - 90));
	}

	private Vector3 ScreenToGuiPos(Vector3 screenPos)
	{
        // Screen pixels are multiplied by the root's pixelSizeAdjustment; z is taken from the
        // current world z before the multiply, so it is scaled as well.
        return new Vector3(screenPos.x, screenPos.y, transform.position.z) * uiRoot.pixelSizeAdjustment;
	}

	public void TweenFinished()
	{
		// The tweens are reset before the object returns to PoolManager, so the next Activate on
		// this pooled instance starts from a reset state.
		tweenPosition.Reset();
		tweenAlpha.Reset();
		tweenScale.Reset();

		PoolManager.Despawn(gameObject);
	}
}
