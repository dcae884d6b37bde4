using System;
using Amblyopia;

public class ServerTime
{
    private static readonly ServerTime singleInstance = new ServerTime();

    public static ServerTime Instance
    {
        get
        {
            return singleInstance;
        }
    }

    /// <summary>
    /// The server's time (local time zone) given by the login reply.
    /// </summary>
    public DateTime dateTime { get; private set; }

    public void SetServerTime(long unixSeconds)
    {
        dateTime = Tool.GetDateTimeWithSeconds(unixSeconds);
    }
}
