/*
 * Runs the in-game text chat over the shared SmartFox connection, plus a few scene switches. Awake
 * takes the connection stored in SFS2X_Connection and listens for public messages. Update pumps
 * the client's event queue. While the chat panel is open, each Enter press alternates between
 * activer_msg_chat, which freezes movement and focuses the input field, and desactiver_msg_chat,
 * which sends any text and frees movement again. Incoming lines go into the chat log, and lines
 * from other users flash the chat button's label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;

public class ChatController : MonoBehaviour
{
    /// <summary>
    /// Stays null when no connection was initialized before Awake; Update and OnDestroy check for
    /// this.
    /// </summary>
    private SmartFox smartFox;

    public InputField msgField;
    public Text chat_text;
    public ScrollRect chatScrollView;
    public MAv_UniversalMove_01 mytargetScript;

    public GameObject panel_chat;
    private Text bt_chat_text;

    public GameObject main_camera;


    public Toggle Panel_MenuOptions_mumble_toogle;
    public GameObject Mumble_component;


    public SliderVolumeControl volumectrler;

    private Color initalColorChatText;

    private bool typing;

    // Use this for initialization
    void Awake()
    {
        if (SFS2X_Connection.IsInitialized)
        {
            //get sfs connection
            smartFox = SFS2X_Connection.Connection;
            subscribeEvents();
        }


    }


    void Start()
    {

        msgField.enabled = false;

    }


    private void subscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.PUBLIC_MESSAGE, OnPublicMessage);

    }


    private void unsubscribeEvents()
    {
        smartFox.RemoveEventListener(SFSEvent.PUBLIC_MESSAGE, OnPublicMessage);

    }


    void OnDestroy()
    {
        if (smartFox != null)
        {
            unsubscribeEvents();
        }
    }



    void Update()
    {
        if (smartFox != null)
        {
            // Delivers queued server events, so OnPublicMessage runs here on the main thread.
            smartFox.ProcessEvents();

        }


        if (panel_chat.activeSelf)
        {

            // Enter toggles on the typing flag: the first press opens the field, the next press
            // sends the text and closes it.
            if ((Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return)))
            {

                if (!typing)
                {
                    activer_msg_chat();


                }
                else
                {
                    desactiver_msg_chat();
                }


            }
        }
    }




    private void activer_msg_chat()
    {

        // Movement is frozen before the field takes focus, so the keys typed into the message do
        // not also steer the player.
        ControlMove(false);
        msgField.enabled = true;
        msgField.OnSelect(new UnityEngine.EventSystems.BaseEventData(UnityEngine.EventSystems.EventSystem.current));

        typing = true;


    }


    // call vy the BT "desactive Write"
    public void desactiver_msg_chat()
    {
        //send msg if there is one
        OnSendMessageButtonClick();
        //clean chat txt box
        msgField.text = string.Empty;

        //desactivate chat text fileld
        msgField.enabled = false;

        msgField.OnDeselect(new UnityEngine.EventSystems.BaseEventData(UnityEngine.EventSystems.EventSystem.current));
        ControlMove(true);
        typing = false;
    }


    public void OnSendMessageButtonClick()
    {
        // An empty field sends nothing; after a send, the field is cleared so the same text is not
        // sent twice.
        if (msgField.text != string.Empty)
        {
            smartFox.Send(new PublicMessageRequest(msgField.text));
            msgField.text = string.Empty;
        }
    }

    private void printUserMessage(User user, string message)
    {
        //updating of  the  text of chat

        chat_text.text += "<b><color=purple>" + (user == smartFox.MySelf ? "You" : user.Name) + " : </color></b> " + message + "\n";

        //update scroll view to make last message visible
        Canvas.ForceUpdateCanvases();
        // The canvas is refreshed first so the log's new height is known; position 0 is the
        // bottom, which shows the newest line.
        chatScrollView.verticalNormalizedPosition = 0;

    }

    //this is the step where user get the message from other die, and they can bubble the msg!
    private void OnPublicMessage(BaseEvent evt)
    {
        User sender = (User)evt.Params["sender"];
        string message = (string)evt.Params["message"];

        printUserMessage(sender, message);


        // Ids are compared so that the user's own messages are printed but never flash the button.
        if (sender.Id != smartFox.MySelf.Id)
        {
            WarnMessageArrived();

        }

    }

    private void ControlMove(bool canMove)
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");


        MAv_UniversalMove_01 movePlayer = player.GetComponent<MAv_UniversalMove_01>();
        // enterKey is the inverse of canMove, so it is true while the user is typing.
        movePlayer.enterKey = !canMove;

    }


    public void setBTChatText(Text c_text)
    {

        // Must run before any message from another user arrives, because Flash and
        // initButtonChatColor use this label and its saved color.
        bt_chat_text = c_text;
        initalColorChatText = bt_chat_text.color;
    }

    private void WarnMessageArrived()
    {

        StartCoroutine(Flash(2));

    }


    IEnumerator Flash(int flashCount)
    {

        // Each cycle is 0.2 s orange and then 0.2 s original, so Flash(2) lasts 0.8 s. It ends on
        // orange, and the label stays that way until initButtonChatColor.
        for (int i = 0; i < flashCount; i++)
        {
            bt_chat_text.color = new Color(1f, 0.64f, 0f); //orange

            yield return new WaitForSeconds(.2f);

            bt_chat_text.color = initalColorChatText;


            yield return new WaitForSeconds(.2f);
        }

        bt_chat_text.color = new Color(1f, 0.64f, 0f); //orange

    }

    public void initButtonChatColor()
    {
        bt_chat_text.color = initalColorChatText;
    }


    public void activate_camera_player()
    {

        main_camera.GetComponent<WowCamera_003>().enabled = true;

    }


    public void unactivate_camera_player()
    {
        main_camera.GetComponent<WowCamera_003>().enabled = false;
    }


    //Triggering mumble voice component
    public void Mumble_on_off()

    {

        if (Panel_MenuOptions_mumble_toogle.isOn)
        {
            // The object is activated before Init_Mumble and deactivated only after
            // deconnecter_Mumble, so the component is active during both calls.
            Mumble_component.SetActive(true);
            //executing the mumble connection script
            Mumble_component.GetComponent<MumbleComponent>().Init_Mumble();
        }


        else
        {
            //unexecuting mumble connecting script, then deactivating the mumble component
            Mumble_component.GetComponent<MumbleComponent>().deconnecter_Mumble();
            Mumble_component.SetActive(false);

        }



    }
}
