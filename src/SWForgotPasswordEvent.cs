/*
 * Reports a forgot-password outcome as a checkpoint CustomEvent named sw_forgot_password, with
 * Success and ErrorCode flattened into string parameters.
 */
using System.Collections.Generic;
using LitJson;

public class SWForgotPasswordEvent : CustomEvent
{
    public bool Success;
    public int ErrorCode;

    public SWForgotPasswordEvent()
    {
    }

    public string Name { get { return "sw_forgot_password"; } }

    public Dictionary<string, string> Parameters
    {
        get
        {
            // Each read builds a new dictionary; Success true with ErrorCode 42 gives success "1"
            // and errorCode "42".
            Dictionary<string, string> r = new Dictionary<string, string>();
            r.Add("success", Success ? "1" : "0");
            r.Add("errorCode", ErrorCode.ToString());
            return r;
        }
    }

    public bool IsCheckpoint { get { return true; } }
}
