/*
 * Manages profile pictures. It downloads the local player's, remote players' and profile-list
 * photos from the game server over HTTP, and picks a default sprite by avatar type and gender when
 * none is found. It also lets the user pick, shrink and upload a new photo. Download addresses are
 * built from the SmartFox server's current IP and the avatar name with spaces replaced by
 * underscores; remote and list downloads try .jpg and then .png. An upload picks a file through
 * SimpleFileBrowser, resizes it to a 200x270 JPG in the temporary cache, shows it locally and on
 * PanelPlayerProfil, then posts it to the SmartFox HTTP upload URI and deletes the copy.
 */
using UnityEngine;
using System.Collections;

using SimpleFileBrowser;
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

public class ProfileController : MonoBehaviour
{
	public GameObject image_profil; // Reference to Image GameObject
	private SmartFox smartFox;
	/// <summary>
	/// Path of the last resized copy waiting for upload; empty means there is nothing to upload or
	/// delete.
	/// </summary>
	private string chemin_photo = string.Empty;
	
	/// <summary>
	/// Default sprites that get_image_profil_defaut picks by avatar type and gender; type A uses
	/// profil_defaut_U for both genders.
	/// </summary>
	public Sprite profil_defaut_U;
	public Sprite profil_defaut_MB;
	public Sprite profil_defaut_FB;
	public Sprite profil_defaut_MJ;
	public Sprite profil_defaut_FJ;
	public Sprite profil_defaut_MN;
	public Sprite profil_defaut_FN;
	public Sprite profil_defaut_MR;
	public Sprite profil_defaut_FR;

	void Awake()
	{
		if(SFS2X_Connection.IsInitialized)
		{
			smartFox = SFS2X_Connection.Connection;
		}
		// The download started here reads smartFox.CurrentIp, so it needs the shared connection to
		// be initialized first.
		download_photo_localPlayer(image_profil);
	}

	// Use this for initialization
	void Start ()
	{
		// Sets an Images filter listing .jpg and .png for the load dialog.
		FileBrowser.SetFilters( true, new FileBrowser.Filter[] { new FileBrowser.Filter( "Images", new string [] { ".jpg", ".png" } ) } );
		FileBrowser.AddQuickLink( "Users", "C:\\Users", null );		
	}

	public void load_photo()
	{
		StartCoroutine(UploaderImageProfile());
	}

	public void download_photo_localPlayer(GameObject image_profil)
	{
		StartCoroutine(download_photo_LocalPlayer_from_server(image_profil));
	}

	/// <summary>
	/// Static, so callers without a ProfileController can run the download on their own
	/// MonoBehaviour, which then owns the coroutine.
	/// </summary>
	public static void download_photo_remotePlayer(GameObject remote, string name, MonoBehaviour instance, SmartFox smartfox)
	{
		instance.StartCoroutine(download_photo_remotePlayer_from_server(remote, name, smartfox));
	}

// Download image of the local player
	IEnumerator download_photo_LocalPlayer_from_server(GameObject image_profil)
	{
		// Example: an avatar named "Blue Fox" requests Blue_Fox.jpg from the images_profil_avatars
		// folder on port 8080 of the server's current IP.
		string player_name = StaticSwitches.avatarName;
		player_name = player_name.Replace(' ', '_');
		var nom_fichier_image_player = "http://" + smartFox.CurrentIp + ":8080/images_profil_avatars/" + player_name ;
		var extension = ".jpg";
		var url_image_player = nom_fichier_image_player + extension;
		bool file_ok = false;

		// Only .jpg is tried for the local player; the loop logs the progress once per frame until
		// the request is done.
		WWW www = new WWW(url_image_player);
		while (!www.isDone)
		{
			Debug.Log("Download image on progress" + www.progress);
			yield return null;
		}
		// Any download error falls back to the default sprite for the local avatar's type and
		// gender.
		if (www.error != null)
		{	
		}
		else
		{	file_ok = true;	}

		if(file_ok)
		{
			// LoadImageIntoTexture resizes the 1x1 texture to the downloaded image's size, and the
			// sprite covers the whole texture with its pivot at the bottom-left.
			Texture2D tex = new Texture2D(1, 1);
			www.LoadImageIntoTexture(tex);
			Sprite sp = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), Vector2.zero);
			image_profil.GetComponent<Image>().sprite = sp;
		}
		else
		{	
			image_profil.GetComponent<Image>().sprite = get_image_profil_defaut();
		}
	}

	/// <summary>
	/// With both arguments null, the type and gender are read from StaticSwitches; otherwise the
	/// given pair is used as is, so one null and one set value uses the null. Example: type D with
	/// gender F gives profil_defaut_FN, while an unknown type, or type B with gender X, falls
	/// through to profil_defaut_MB.
	/// </summary>
	Sprite get_image_profil_defaut(string type = null, string genre = null)
	{
		string avatarType, avatarGenre;
		if(type == null && genre == null)
		{
			avatarType = StaticSwitches.avatarType;
			avatarGenre = StaticSwitches.avatarGenre;
		}
		else
		{
			avatarType = type;
			avatarGenre = genre;
		}

		switch(avatarType)
		{
			case "A":
				switch(avatarGenre)
				{
					case "M": return profil_defaut_U;
					case "F": return profil_defaut_U;
				}
				break;
							
			case "B":
				switch(avatarGenre)
				{
					case "M": return profil_defaut_MB;
					case "F": return profil_defaut_FB;
				}
				break;

			case "C":
				switch(avatarGenre)
				{
					case "M": return profil_defaut_MJ;
					case "F": return profil_defaut_FJ;
				}
				break;

			case "D":
				switch(avatarGenre)
				{
					case "M": return profil_defaut_MN;
					case "F": return profil_defaut_FN;
				}
				break;

			case "E":
				switch(avatarGenre)
				{
					case "M": return profil_defaut_MR;
					case "F": return profil_defaut_FR;
				}
				break;			
		}
		return profil_defaut_MB;
	}

	
	// Download OtherPlayer's image profile for the 3D scene and PanelPlayerProfil
	static IEnumerator download_photo_remotePlayer_from_server(GameObject remote, string name, SmartFox smartfox)
	{
		// Tries .jpg first and, only if that fails, the same name with .png.
		string player_name = name.Replace(' ', '_');
		var nom_fichier_image_player = "http://" + smartfox.CurrentIp + ":8080/images_profil_avatars/" + player_name ;
		var extension = ".jpg";
		var url_image_player = nom_fichier_image_player + extension;
		bool file_ok = false;

		WWW www = new WWW(url_image_player);
		while (!www.isDone)
		{	yield return null;	}
		if (www.error != null)
		{	
			extension = ".png";
			url_image_player = nom_fichier_image_player + extension;
			www = new WWW(url_image_player);
			while (!www.isDone)
			{	yield return null;	}
			if(www.error == null)	file_ok = true;
		}
		else
		{	file_ok = true;	}

		if(file_ok)
		{
			Texture2D tex = new Texture2D(1, 1);
			www.LoadImageIntoTexture(tex);
			Sprite sp = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), Vector2.zero);

			// A downloaded sprite is stored on the avatar's Profil_avatar and flagged as
			// downloaded; when remote is null, only the panel is updated.
			if(remote != null)
			{
				Profil_avatar script = remote.GetComponent<Profil_avatar>();
				script.image_profil = sp;
				script.profil_downloade = true;
			}

			// GameObject.Find returns only active objects, so the panel is updated only while it
			// is shown.
			GameObject PanelPlayerProfil = GameObject.Find("PanelPlayerProfil");
			if(PanelPlayerProfil != null && PanelPlayerProfil.activeSelf)
			{
				PicturePlayersController script2 = PanelPlayerProfil.GetComponent<PicturePlayersController>();
				script2.afficher_photo_profil(sp, name);
			}		
		}
		else
		{
			// When both extensions fail, the panel shows whatever sprite the avatar already holds,
			// and this requires remote to be non-null.
			GameObject PanelPlayerProfil = GameObject.Find("PanelPlayerProfil");
			if(PanelPlayerProfil != null && remote != null)
			{
				Sprite sp = remote.GetComponent<Profil_avatar>().image_profil;
				
				if(PanelPlayerProfil.activeSelf)
				{
					PicturePlayersController script2 = PanelPlayerProfil.GetComponent<PicturePlayersController>();
					script2.afficher_photo_profil(sp, name);
				}
			}
		}
	}

	public static void download_photo_Player_list_profiles(MonoBehaviour instance, GameObject panel_image, string name, string type, string genre, SmartFox smartfox)
	{
		instance.StartCoroutine(download_photo_Player__list_profiles_from_server(panel_image, name, type, genre, smartfox));
	}

	/// <summary>
	/// Uses the same two-step .jpg/.png lookup as for remote players, but the result goes straight
	/// into the list's image. A failure uses the default sprite for the given type and gender,
	/// taken from the scene's InterfaceController.
	/// </summary>
	static IEnumerator download_photo_Player__list_profiles_from_server(GameObject panel_image, string name, string type, string genre, SmartFox smartfox)
	{
		string player_name = name.Replace(' ', '_');
		var nom_fichier_image_player = "http://" + smartfox.CurrentIp + ":8080/images_profil_avatars/" + player_name ;
		var extension = ".jpg";
		var url_image_player = nom_fichier_image_player + extension;
		bool file_ok = false;

		WWW www = new WWW(url_image_player);
		while (!www.isDone)
		{	yield return null;	}
		if (www.error != null)
		{	
			extension = ".png";
			url_image_player = nom_fichier_image_player + extension;
			www = new WWW(url_image_player);
			while (!www.isDone)
			{	yield return null;	}
			if(www.error == null)	file_ok = true;
		}
		else
		{	file_ok = true;	}

		if(file_ok)
		{
			Texture2D tex = new Texture2D(1, 1);
			www.LoadImageIntoTexture(tex);
			Sprite sp = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), Vector2.zero);
			panel_image.GetComponent<Image>().sprite = sp;
		}
		else
		{
			GameObject interface_controller = GameObject.Find("InterfaceController");
			Sprite sp = interface_controller.GetComponent<ProfileController>().get_image_profil_defaut(type, genre);
			panel_image.GetComponent<Image>().sprite = sp;
		}
	}

	public void upload_photo_sur_server()
	{
		// Nothing is uploaded until a resized copy has been made and its path recorded in
		// chemin_photo.
		if(!chemin_photo.Equals(string.Empty))
		{
			string uploadURL = smartFox.HttpUploadURI;
			UploadFile(chemin_photo, uploadURL);
		}
	}
	
	IEnumerator UploaderImageProfile()
	{
		// A copy left from an earlier pick is deleted before the dialog opens; IO errors while
		// deleting are ignored.
		if(!chemin_photo.Equals(string.Empty))
		{
			try
			{
				if (System.IO.File.Exists(chemin_photo))
				{
					System.IO.File.Delete(chemin_photo);
				}
			}
			catch (System.IO.IOException)
			{
				
			}
		}

		// Waits for the load dialog; a cancelled dialog leaves Result null and ends here with
		// nothing changed.
		yield return FileBrowser.WaitForLoadDialog( false, null, "Load File", "Load" );
		if (FileBrowser.Result == null)
			yield break;	// dialogue annulé
		
		string nom_avatar = StaticSwitches.avatarName;
		nom_avatar = nom_avatar.Replace(' ', '_');

		string nom_image = System.IO.Path.GetFileName(FileBrowser.Result);
		// The resized copy is always named after the avatar, with underscores and .jpg, whatever
		// the source format, which matches the name the downloads request first.
		string nom_image2 = nom_avatar + ".jpg";
		string path = Application.temporaryCachePath;	// la copie redimensionnée ne doit écraser aucun fichier de l'utilisateur
		string path_image2 = System.IO.Path.Combine(path, nom_image2);
		
		// Writes a 200x270 JPG copy to the cache; the chosen file itself is only read.
		resize_image(FileBrowser.Result, path_image2);
		
		string path2 = System.IO.Path.Combine( path , nom_image2 );
		Sprite image_profile_sprite = this.LoadNewSprite(path2, 100.0f);
		
		// Affectation du sprite à l'image de profil locale.
		image_profil.GetComponent<Image>().sprite = image_profile_sprite;

		// Affectation du sprite à l'image de profil, des joueurs distants, locale.
		GameObject PanelPlayerProfil = GameObject.Find("PanelPlayerProfil");
		if(PanelPlayerProfil != null)
		{
			PicturePlayersController script = PanelPlayerProfil.GetComponent<PicturePlayersController>();
			script.afficher_photo_profil(image_profile_sprite, StaticSwitches.avatarName);		
		}
		// Set before upload_photo_sur_server, which uploads only when chemin_photo is non-empty.
		chemin_photo = path2;

		upload_photo_sur_server();
	}
	
	/// <summary>
	/// The pivot is the bottom-left corner, and PixelsPerUnit sets the sprite's world scale.
	/// </summary>
	private Sprite LoadNewSprite(string FilePath, float PixelsPerUnit = 100.0f)
	{
	// Load a PNG or JPG image from disk to a Texture2D, assign this texture to a new sprite and return its reference
	Sprite NewSprite = null;

	Texture2D SpriteTexture = LoadTexture(FilePath);
	NewSprite = Sprite.Create(SpriteTexture, new Rect(0, 0, SpriteTexture.width, SpriteTexture.height), new Vector2(0, 0), PixelsPerUnit);

	return NewSprite;
	}

	private Texture2D LoadTexture(string FilePath) 
	{
	// Load a PNG or JPG file from disk to a Texture2D
	// Returns null if load fails

		if (System.IO.File.Exists(FilePath))
		{
		    		var fileData = System.IO.File.ReadAllBytes(FilePath);
		    		var tex     = new Texture2D(2, 2);
		   		if (tex.LoadImage(fileData))
		        		return tex;
		}

	return null;
	}

	/// <summary>
	/// Reads the local file through WWW and deletes it once it has been read. It then posts the
	/// bytes to uploadURL as form field theFile under the file's own name, and logs the server's
	/// reply or error.
	/// </summary>
	System.Collections.IEnumerator UploadFileCo( string localFileName, string uploadURL )
	{
		WWW localFile = new WWW("file:///" + localFileName);
		yield return localFile;

		// La copie envoyée n'est effacée qu'une fois lue.
		try
		{
			// Deletion comes before the read error is checked, so the copy is removed even when
			// reading failed.
			if (System.IO.File.Exists(localFileName))
			{
				System.IO.File.Delete(localFileName);
			}
		}
		catch (System.IO.IOException)
		{
		
		}
		if (localFile.error != null)
		{
		    Debug.Log("Open file error: "+localFile.error);
		    yield break; // stop the coroutine here
		}

		// Clear up the forms and create a new form object
		WWWForm postForm = new WWWForm();

		// Add the binary file to the form:
		postForm.AddBinaryData( "theFile", localFile.bytes, System.IO.Path.GetFileName(localFileName), "application/octet-stream" );

		WWW upload = new WWW(uploadURL, postForm);
		yield return upload;
		if (upload.error == null) {
		    Debug.Log( "Upload done :" + upload.text );
		} else {
		    Debug.Log("Error during upload: "+upload.error);
		}
	}

	void UploadFile(string localFileName, string uploadURL)
	{
		StartCoroutine( UploadFileCo(localFileName, uploadURL) );
	}

	/// <summary>
	/// Loads the source, stretches it to exactly 200 by 270 pixels with ResizeTexture whatever its
	/// aspect ratio, and encodes it as JPG to the destination path, replacing any file there.
	/// </summary>
	void resize_image(string path_image_source, string path_image_dest)
	{
		Texture2D texture_source = LoadImageIntoTexture(path_image_source);

		Texture2D texture_new = ResizeTexture(texture_source, 200, 270);

		byte[] bytes;
		bytes = texture_new.EncodeToJPG();
		System.IO.File.WriteAllBytes(path_image_dest, bytes);
	}

	/// <summary>
	/// Loads an image from file in to a new texture.
	/// </summary>
	/// <param name="filePath">The filepath including extension.</param>
	/// <returns>The loaded texture.</returns>
	public Texture2D LoadImageIntoTexture(string filePath)
	{
		Texture2D texture = null;
		if (System.IO.File.Exists(filePath))
		{
			byte[] fileData = System.IO.File.ReadAllBytes(filePath);
			texture = new Texture2D(2, 2);
			texture.LoadImage(fileData);
		}
		return texture;
	}

	/// <summary>
	/// Resize the given texture.
	/// </summary>
	/// <param name="source">The source image.</param>
	/// <param name="newWidth">The desired new width.</param>
	/// <param name="newHeight">The desired new height.</param>
	/// <returns></returns>
	public Texture2D Resize(Texture2D source, int newWidth, int newHeight)
	{
		// Point filtering keeps the nearest pixels; the GPU blit does the scaling, and ReadPixels
		// copies the active render texture back into a readable texture.
		source.filterMode = FilterMode.Point;
		RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight);
		rt.filterMode = FilterMode.Point;
		RenderTexture.active = rt;
		Graphics.Blit(source, rt);
		Texture2D nTex = new Texture2D(newWidth, newHeight);
		nTex.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
		nTex.Apply();
		RenderTexture.active = null;
		return nTex;
	}
	
	/// <summary>
	/// Nearest-neighbour scaling on the CPU. For target pixel i, the column is i mod width and the
	/// row is i div width, and the matching source position is proportional. Example: for 400x540
	/// to 200x270, target (10,5) maps to source (20,10), index 10*400+20 = 4020.
	/// </summary>
	private Texture2D ResizeTexture(Texture2D pSource, int width, int height) 
	{ 
		int i;
    		Color[] pixels = pSource.GetPixels(0);
    		Vector2 sourceTexel = new Vector2(pSource.width, pSource.height);
		Texture2D nTex = new Texture2D(width, height, TextureFormat.RGBA32, false);
    		int p = width * height;
    		Color[] nPixels = new Color[p];
		Vector2 increment = new Vector2(sourceTexel.x / width, sourceTexel.y / height);
		Vector2 pixel = new Vector2();

		for(i = 0; i < p; i++)
    		{
			float column = (float)i % (float)width;
			float row = Mathf.Floor((float)i / (float)width);
        		pixel.x = column / width * sourceTexel.x;
        		pixel.y = row / height * sourceTexel.y;
			// Rounding can reach the source edge when the source is narrower than about 100
			// pixels. Example: 50 wide to 200 wide, column 199 gives 49.75, which rounds to 50 and
			// is clamped to 49.
			pixel.x = Mathf.Min(Mathf.Round(pixel.x), sourceTexel.x - 1);
        		pixel.y = Mathf.Min(Mathf.Round(pixel.y), sourceTexel.y - 1);

			// Both arrays are row-major from the bottom row, as GetPixels returns them, so the
			// image keeps its orientation.
			int pixelIndex = (int)(pixel.y * sourceTexel.x + pixel.x);
			nPixels[i] = pixels[pixelIndex];
    		}

		nTex.SetPixels(nPixels);
		nTex.Apply();
		return nTex;
	}
}
