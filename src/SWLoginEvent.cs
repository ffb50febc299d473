/*
 * Reports a login outcome as a checkpoint CustomEvent named sw_login, with Success and ErrorCode
 * flattened into string parameters.
 */
using System.Collections.Generic;
using LitJson;

public class SWLoginEvent : CustomEvent
{
    public bool Success;
    public int ErrorCode;

    public SWLoginEvent()
    {
    }

    public string Name { get { return "sw_login"; } }

    public Dictionary<string, string> Parameters
    {
        get
        {
            Dictionary<string, string> r = new Dictionary<string, string>();
            // Each read builds a new dictionary; a failed login with code 3 gives success "0",
            // errorCode "3".
            r.Add("success", Success ? "1" : "0");
            r.Add("errorCode", ErrorCode.ToString());
            return r;
        }
    }

    public bool IsCheckpoint { get { return true; } }
}
