/*
 * Glue to the voice-chat client. Init_Mumble connects with the avatar's name and joins the channel
 * of the current scene (voice channels are named like the scenes); change_channel moves to another
 * channel; deconnecter_Mumble disconnects. get_mumble_object gives the object carrying it while
 * voice chat is on, else null.
 */
using Mumble;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MumbleComponent : MonoBehaviour
{
    public string hostName = "127.0.0.1";
    public int port = 64738;
    public string password = string.Empty;

    private static MumbleComponent instance;
    private MumbleClient client;

    void Awake()
    {
        instance = this;
    }

    public static GameObject get_mumble_object()
    {
        if (instance != null && instance.gameObject.activeInHierarchy)
        {
            return instance.gameObject;
        }
        return null;
    }

    public void Init_Mumble()
    {
        instance = this;
        if (client == null || !client.ConnectionSetupFinished)
        {
            client = new MumbleClient(hostName, port);
            client.Connect(StaticSwitches.avatarName, password);
        }
        change_channel(SceneManager.GetActiveScene().name);
    }

    public void change_channel(string channelName)
    {
        if (client != null && client.ConnectionSetupFinished && !channelName.Equals(client.GetCurrentChannel()))
        {
            client.JoinChannel(channelName);
        }
    }

    public void deconnecter_Mumble()
    {
        if (client != null)
        {
            client.Close();
            client = null;
        }
    }

    void OnApplicationQuit()
    {
        deconnecter_Mumble();
    }
}
