/*
 * The mail a mail list cell shows: read from the list entry
 * {id, from_nickname, mail_title, send_time, read ("1" once read)}.
 */
using UnityEngine;

public class MailInfo : MonoBehaviour
{
    public string mailId;
    public string sender;
    public string title;
    public string sendTime;
    public bool isRead;

    public void InitWithJson(JSONObject mailObj)
    {
        mailId = Text(mailObj["id"]);
        sender = Text(mailObj["from_nickname"]);
        title = Text(mailObj["mail_title"]);
        sendTime = Text(mailObj["send_time"]);
        JSONObject read = mailObj["read"];
        isRead = read != null && (read.type == JSONObject.Type.BOOL ? read.b : Text(read) == "1");
    }

    private static string Text(JSONObject value)
    {
        if (value == null)
        {
            return string.Empty;
        }
        return value.type == JSONObject.Type.STRING ? value.str : value.ToString();
    }
}
