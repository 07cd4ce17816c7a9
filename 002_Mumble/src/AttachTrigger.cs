/*
 * Lets the player who holds the ship parent an object to it from inside this trigger. Start finds
 * the ship by tag. Entering sets okForAttach, which makes OnGUI draw a LOCK or UNLOCK button. The
 * button mostly flips lockUnlock, and OnTriggerStay applies that each frame by parenting
 * elementToAttach to the ship or detaching it.
 */
using UnityEngine;

public class AttachTrigger : MonoBehaviour {

	public Transform elementToAttach;
	public Vector3 attachmentPositionOffset;
	public Vector3 attachmentRotationOffset;

	public GUISkin gSkin;
	public int HorizontalButtonOffset;
	public Color colorButton;

	public bool okForAttach;
	public bool lockUnlock;
	/// <summary>
	/// Stops OnTriggerStay from reassigning the parent on every frame while locked. It goes back to
	/// false whenever the lock is off.
	/// </summary>
	private bool attached = false;

	private GameObject ship;


	void Start () {
		ship = GameObject.FindGameObjectWithTag(DB_FlyShipCentralCommand.tag_vessel_in_translation);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player")) {
			// IsChildOf is true when the ship sits anywhere below the player's transform, so only
			// the player carrying the ship turns the button on.
			if (ship != null && ship.transform.IsChildOf(other.transform) && elementToAttach != null) {
			 	print ("Bingo, suis dans AttachTrigger");
				okForAttach = true;
				
			}
		}
			
	}

	void OnTriggerStay(Collider other)
	{

		if (other.CompareTag("Player")) {
			if (ship != null && elementToAttach != null) {
				if (lockUnlock) {
					if(!attached){
						elementToAttach.transform.parent = ship.transform;
						attached = true;
					}
					
				} else {
					elementToAttach.transform.parent = null;
					attached = false;
				}
				
							
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Player")) {
			if (elementToAttach != null) {
				print ("Bingo, je quitte AttachTrigger");
				okForAttach = false;
				
			}
		}
			
	}

	void OnGUI()
	{
		GUI.skin = gSkin;

		if (okForAttach) {
			if (!lockUnlock) {
				//CONNECT STRUCTURE	
				GUI.contentColor = colorButton;
				// The button sits 200 pixels left of the right edge, plus HorizontalButtonOffset,
				// and 50 above the bottom. On 1920x1080 with offset 0 that is x 1720, y 1030, and
				// it is 43 pixels square.
				if (GUI.Button (new Rect (Screen.width - 200 + HorizontalButtonOffset, Screen.height - 50, 43f, 43f), "LOCK")) {
					print ("Bingo, suis dans LOCK");
					lockUnlock = true;

				}
			} else {
				GUI.contentColor = colorButton;
				if (GUI.Button (new Rect (Screen.width - 200 + HorizontalButtonOffset, Screen.height - 50, 43f, 43f), "UN\nLOCK")) {
					print ("Bingo, suis dans UNLOCK");
					lockUnlock = false;
					elementToAttach.transform.parent = null;

				}
			}
		}

	}
}
