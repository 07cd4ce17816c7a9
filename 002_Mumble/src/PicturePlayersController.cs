/*
 * Shows a player's profile picture and name on a panel. On Start it looks for InterfaceController
 * two levels up and has its ProfileController download the local player's photo into image_profil.
 * afficher_photo_profil lets later downloads for other players replace both the picture and the
 * name.
 */
using UnityEngine;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Logging;
using Sfs2X.Util;
using Sfs2X.Exceptions;
using Sfs2X.Protocol.Serialization;

using DarkTonic.MasterAudio;
using UnityEngine.UI;


public class PicturePlayersController : MonoBehaviour
{
	public GameObject image_profil; // Reference to Image GameObject
	public Text txt_player_name;

// Use this for initialization
void Start ()
	{
		GameObject interface_controller = transform.parent.parent.Find("InterfaceController").gameObject;
		if (interface_controller != null)
		{
			ProfileController profile_controller = interface_controller.GetComponent<ProfileController>();
			profile_controller.download_photo_localPlayer(image_profil);
			txt_player_name.text = StaticSwitches.avatarName;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	public void afficher_photo_profil(Sprite image, string nom)
	{
		image_profil.GetComponent<Image>().sprite = image;
		txt_player_name.text = nom;
	}
}
