using Sfs2X;

// The one SmartFox client of the session, set by the login once connected.
public static class SFS2X_Connection
{
    public static SmartFox Connection { get; set; }

    public static bool IsInitialized
    {
        get { return Connection != null; }
    }
}
