/*
 * Shows a name tag above each remote avatar and opens profile pictures when an avatar is clicked.
 * OnGUI projects a point above the avatar to the screen and draws the name only when that point is
 * inside the screen and in front of the camera. Update toggles all tags with left Ctrl plus left
 * Alt and turns left mouse releases into a raycast that forwards OnMouseUp to avatar colliders. On
 * click, the local player shows their own picture in the profile panel, and a remote avatar
 * downloads its picture on the first click and shows the stored one afterwards.
 */
using UnityEngine;
using System.Net.Security;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;

public class Profil_avatar : MonoBehaviour
{

	public Sprite image_profil;
	/// <summary>
	/// Offset above the avatar's position where the tag is placed; the X and Z offsets stay 0.
	/// </summary>
	private float NameFieldPosY = 2.6f;//Hauteur de l'étiquette avec le nom du joueur

	private float NameFieldPosX;
	private float NameFieldPosZ;

	public GUISkin text_name_skin;

	private bool display = true;

	public bool profil_downloade = false;//Temoin que le profil a été téléchargé (dans le cas remote char seulement)

	/// <summary>
	/// The name stays empty until GetAvatarName is called, and no tag is drawn while it is empty.
	/// </summary>
	private string nom_remote = string.Empty;

    private bool is_local_player = false;

	void Awake ()
	{
       
        // The tag is read once at startup, so a later tag change does not alter is_local_player.
        if (this.gameObject.tag.Equals("Player"))
        { is_local_player = true; }
    
	}

	void OnGUI ()
	{

		if (!is_local_player)
		{//On affiche pas le nom pour le joueur local
			GUI.depth = 0;
            






			if (display) {
				if (nom_remote != string.Empty) {
					GUI.skin = text_name_skin;

					GUIContent labelContent = new GUIContent (nom_remote);
                   

					Vector2 textSize = text_name_skin.GetStyle ("Box").CalcSize (labelContent);

					// The label's anchor point is the avatar's position plus the offset, for
					// example 2.6 units above it.
					Vector3 lblpos = this.transform.position + new Vector3 (NameFieldPosX, NameFieldPosY, NameFieldPosZ);

					Vector3 ScreenPos = Camera.main.WorldToScreenPoint (lblpos);

					if (ScreenPos.x >= 0 && ScreenPos.x <= Screen.width) {//Partie à gauche ou à droite de l'écran
						if (ScreenPos.y >= 0 && ScreenPos.y <= Screen.height) {//Partie au dessus ou en dessou de l'écran

							// A negative z means the point is behind the camera.
							if (ScreenPos.z >= 0) {//Partie en derrière la camera. On affiche pas

								// Screen coordinates start at the bottom while GUI coordinates
								// start at the top, so y is flipped: on a 1080-pixel screen, a
								// screen y of 800 becomes 280.
								Vector2 GuiPos = GUIUtility.ScreenToGUIPoint (new Vector2 (ScreenPos.x, Screen.height - ScreenPos.y));

								// The box is 5 pixels wider and 20 pixels taller than the measured
								// text.
								GUI.Box (new Rect (GuiPos.x, GuiPos.y, textSize.x + 5, textSize.y + 20), labelContent);

							}
						}
					}


				}
			}
		}
         
    }

	void Update ()
	{
		//Switch name tag on/off
		if (Input.GetKeyDown ("left alt") && Input.GetKey ("left ctrl")) {
			// Each press of left Alt while left Ctrl is held flips display, hiding or showing this
			// avatar's tag.
			if (display) {
				display = false;
			} else {
				display = true;
			}
		}
        
		// The release is handled by this component on every avatar, so the same hit may be
		// forwarded once per avatar in the scene.
		if (Input.GetMouseButtonUp (0)) {

			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

			RaycastHit hit;


			//Création d'un raycast et on vérifie si on a cliqué sur un avatar du monde virtuel
			if (Physics.Raycast (ray, out hit)) {
				string atag = hit.collider.tag;

                // Only colliders with one of these four tags receive the OnMouseUp message; any
                // other hit is ignored.
                if (atag.Equals("Humanoid") || atag.Equals("RemEther") || atag.Equals("LocalEther") || atag.Equals("localAvatar"))
                {
                    hit.collider.SendMessage("OnMouseUp");
                }



            }
		}
	}

	void OnMouseUp ()
	{
        
        if (is_local_player) {
			//On affiche le profil du joueur dans le panel de profil
			GameObject panelPlayerProfil = GameObject.Find ("PanelPlayerProfil");
			if (panelPlayerProfil != null) {

                // The local picture is read from the Image under ProfileController.image_profil on
                // the "InterfaceController" object.
                Sprite pp_image_profil = GameObject.Find("InterfaceController").GetComponent<ProfileController>().image_profil.GetComponent<Image>().sprite;
                
                    // The picture is shown only while the profile panel is active and the sprite
                    // is not null.
                    if (panelPlayerProfil.activeSelf &&  pp_image_profil != null)
					{

						panelPlayerProfil.GetComponent<PicturePlayersController> ().afficher_photo_profil (pp_image_profil, StaticSwitches.avatarName);
					}

				
			}

        } else {//Si on clique sur un joueur distant

			// The first click only starts the download, passing this component and the current
			// name; the picture appears on a later click.
			if (!profil_downloade) {//Profil pas encore téléchargé, on le télécharge

				ProfileController.download_photo_remotePlayer (this.gameObject, nom_remote, this, SFS2X_Connection.Connection);
			} else {

				GameObject panelPlayerProfil = GameObject.Find ("PanelPlayerProfil");

				if (panelPlayerProfil != null) {
					// Shows the stored sprite with the remote name, provided the panel is active
					// and image_profil is set.
					if (panelPlayerProfil.activeSelf && image_profil != null) {
						//On affiche l'image dans le panel qui la récupère pour l'afficher

						panelPlayerProfil.GetComponent<PicturePlayersController> ().afficher_photo_profil (image_profil, nom_remote);

					}
				}


			}

		}
	}

	/// <summary>
	/// Private, so it is reached through SendMessage or similar calls by name; it sets the name
	/// used for the tag and the download.
	/// </summary>
	private void GetAvatarName (string str)
	{
		nom_remote = str;
	}

}
