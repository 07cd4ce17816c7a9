// Stand-in for the Mumble voice-chat client library (its MumbleClient): connect, join a channel by name, disconnect; keeps the state and logs it, no audio.
using UnityEngine;

namespace Mumble
{
    public class MumbleClient
    {
        public string HostName { get; }
        public int Port { get; }
        public string UserName { get; private set; }
        public bool ConnectionSetupFinished { get; private set; }
        string channel = string.Empty;

        public MumbleClient(string hostName, int port)
        {
            HostName = hostName;
            Port = port;
        }

        public void Connect(string username, string password)
        {
            UserName = username;
            // Setup counts as finished as soon as Connect returns, with no server contacted and
            // the password ignored, and the user starts in channel "Root"; a real Mumble client
            // gets there only after its network handshake with the server.
            ConnectionSetupFinished = true;
            channel = "Root";
            Debug.Log("Mumble: " + username + " connected to " + HostName + ":" + Port);
        }

        public bool JoinChannel(string channelName)
        {
            if (!ConnectionSetupFinished || string.IsNullOrEmpty(channelName)) return false;
            channel = channelName;
            Debug.Log("Mumble: " + UserName + " joined channel " + channelName);
            return true;
        }

        public string GetCurrentChannel() { return channel; }

        public void Close()
        {
            if (ConnectionSetupFinished) Debug.Log("Mumble: " + UserName + " disconnected");
            ConnectionSetupFinished = false;
            channel = string.Empty;
        }
    }
}
