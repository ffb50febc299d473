/*
 * Reports a redeem outcome as a checkpoint CustomEvent named sw_redeem, carrying the badge, a
 * success flag and an error code as string parameters.
 */
using System.Collections.Generic;
using LitJson;

public class SWRedeemEvent : CustomEvent
{
    public string Badge;
    public bool Success;
    public int ErrorCode;

    public SWRedeemEvent()
    {
    }

    public string Name { get { return "sw_redeem"; } }

    public Dictionary<string, string> Parameters
    {
        get
        {
            Dictionary<string, string> r = new Dictionary<string, string>();
            r.Add("success", Success ? "1" : "0");
            r.Add("errorCode", ErrorCode.ToString());
            // Badge is passed through as is, and the dictionary accepts a null value here.
            r.Add("badge", this.Badge);
            return r;
        }
    }

    public bool IsCheckpoint { get { return true; } }
}
