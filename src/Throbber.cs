/*
 * Animates its own transform each frame: it pulses the scale between MinThrob and MaxThrob, bobs
 * the local height between MinBob and MaxBob, and rotates at RotateRate. Each effect runs only
 * when its range is non-empty or its rate is non-zero.
 */
using UnityEngine;

public class Throbber : MonoBehaviour
{
	
	public float MinThrob = 1.0f;
	public float MaxThrob = 1.0f;
    public float ThrobRate = 2.0f;
    public float MinBob = 0f;
    public float MaxBob = 0f;
    public float BobRate = 2.0f;
    public Vector3 RotateRate = new Vector3(0,0,0);
    
    private Transform t;

    public void Start()
    {
        t = this.transform;

        if(MinThrob != MaxThrob)
           t.localScale = new Vector3(MinThrob+.001f, MinThrob, MinThrob+.001f);

        if(MinBob != MaxBob)
            t.localPosition =  new Vector3(0, MinBob, 0);
    }

	public void Update ()
    {
        if(MinThrob != MaxThrob)
        {
            // The sine is mapped to 0..1, so 0 gives MinThrob and 1 gives MaxThrob; x and z get an
            // extra 0.001.
            float t1 = 0.5f + Mathf.Sin(Time.time*ThrobRate) * 0.5f;
            float tt = MinThrob + (MaxThrob - MinThrob) * t1;
            t.localScale =  new Vector3(tt+.001f, tt, tt+.001f);
        }

        if(MinBob != MaxBob)
        {
            float t2 = 0.5f + Mathf.Sin(Time.time*BobRate) * 0.5f;
            float tb = MinBob + (MaxBob - MinBob) * t2;
            // Bobbing sets local x and z to zero on every frame.
            t.localPosition = new Vector3(0, tb, 0);
        }

        if(RotateRate.x != 0 || RotateRate.y != 0 || RotateRate.z != 0)
            t.Rotate(RotateRate * Time.deltaTime, Space.Self);
	}
}
