/*
 * Fills a user profile from a JSON object parsed with LitJson: identity and contact strings, date
 * of birth as three integers, gold and token balances, a citizen level, a nested default avatar
 * and a list of permission strings. Each field is set only when its key is present and not null.
 * Calling FromJson twice on one instance therefore keeps any earlier values whose keys the second
 * text lacks.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class UserJson : JsonSerializable
{
    public string Id;
    public string FirstName;
    public string LastName;
    public string Email;
    public string Password;
    public int DobDate;
    public int DobMonth;
    public int DobYear;
    public int GoldBalance;
    public int TokensBalance;
    public string Sex;
    public int CitizenLevel;
    public AvatarJson DefaultAvatar;
    public string Question;
    public string Answer;
    public List<string> Permissions;

    public UserJson()
    {
    }

    public string ToJson()
    {
        throw new InvalidOperationException("UserJson.ToJson() not implemented yet");
    }

    public void FromJson(string json)
    {
        JsonData data = JsonMapper.ToObject(json);

        if (data.ContainsKey("id") && data["id"] != null)
            Id = (string)data["id"];

        if (data.ContainsKey("firstName") && data["firstName"] != null)
            FirstName = (string)data["firstName"];

        if (data.ContainsKey("lastName") && data["lastName"] != null)
            LastName = (string)data["lastName"];

        if (data.ContainsKey("email") && data["email"] != null)
            Email = (string)data["email"];

        if (data.ContainsKey("password") && data["password"] != null)
            Password = (string)data["password"];

        // The int casts need JSON integers; a birth date of 14 March 2001 arrives as dobDate 14,
        // dobMonth 3, dobYear 2001.
        if (data.ContainsKey("dobDate") && data["dobDate"] != null)
            DobDate = (int)data["dobDate"];

        if (data.ContainsKey("dobMonth") && data["dobMonth"] != null)
            DobMonth = (int)data["dobMonth"];

        if (data.ContainsKey("dobYear") && data["dobYear"] != null)
            DobYear = (int)data["dobYear"];

        if (data.ContainsKey("goldBalance") && data["goldBalance"] != null)
            GoldBalance = (int)data["goldBalance"];

        if (data.ContainsKey("tokensBalance") && data["tokensBalance"] != null)
            TokensBalance = (int)data["tokensBalance"];

        if (data.ContainsKey("sex") && data["sex"] != null)
            Sex = (string)data["sex"];

        if (data.ContainsKey("citizenLevel") && data["citizenLevel"] != null)
            CitizenLevel = (int)data["citizenLevel"];

        if (data.ContainsKey("defaultAvatar") && data["defaultAvatar"] != null)
        {
            // A new AvatarJson replaces any earlier one. The nested JsonData is turned back into
            // text because AvatarJson.FromJson takes a string.
            DefaultAvatar = new AvatarJson();
            DefaultAvatar.FromJson(data["defaultAvatar"].ToJson());
        }

        if(data.ContainsKey("permissions") && data["permissions"] != null)
        {
            // Any earlier list is replaced rather than extended. Elements are cast to string in
            // order, so ["a","b"] yields a two-item list.
            Permissions = new List<string>();
            for (int i = 0; i < data["permissions"].Count; i++)
                Permissions.Add((string)data["permissions"][i]);
        }

    }
}
