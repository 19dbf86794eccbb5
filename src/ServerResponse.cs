/*
 * Data shapes for a server reply and the user info it carries, with success read from the status
 * text.
 */
using UnityEngine;


public class ServerResponse
{
    public string status;
    public string message;
    public string response;

    public ServerUserInfo userInfo;
    public MessageBox messageBox;

    public bool Successful
    {
        get
        {
            // Only the exact lowercase text success counts.
            return status == "success";
        }
    }
}

public class ServerUserInfo
{
    public User User;

    public int serverTime;
}
