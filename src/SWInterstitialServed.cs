/*
 * Reports a served interstitial as a checkpoint CustomEvent named sw_interstitial_served, with its
 * duration and the tapped and website flags as string parameters.
 */
using System.Collections.Generic;
using LitJson;

public class SWInterstitialServed : CustomEvent
{
    public float Duration;
    public bool Tapped;
    public bool Website;

    public SWInterstitialServed()
    {
    }

    public string Name { get { return "sw_interstitial_served"; } }

    public Dictionary<string, string> Parameters
    {
        get
        {
            Dictionary<string, string> r = new Dictionary<string, string>();
            // float.ToString() with no arguments uses the current culture, so 2.5 can come out as
            // "2,5" in some locales.
            r.Add("duration", Duration.ToString());
            // Booleans are sent as "1" or "0".
            r.Add("tapped", Tapped ? "1" : "0");
            r.Add("website", Website ? "1" : "0");
            return r;
        }
    }

    public bool IsCheckpoint { get { return true; } }
}
