// Stand-in for the SmartFoxServer 2X client API (Sfs2X.Util): connection settings.
namespace Sfs2X.Util
{
    public class ConfigData
    {
        public string Host { get; set; } = "127.0.0.1";
        public int Port { get; set; } = 9933;
        public string Zone { get; set; }
    }
}
