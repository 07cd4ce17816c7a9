/*
 * Sends the player, or the mount carrying it, to a home point after the main camera's Animation
 * has played for 1 s; it is started from outside through launch_home. A networked transform is
 * pushed right away so other clients see the jump.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Pierre de foyer.
/// </summary>
/// 
[ExecuteInEditMode]
public class PierreDeFoyer : MonoBehaviour {
	
	public GameObject homePoint;
	public GameObject GM_HomePoint;
	public GUISkin	gSkin;
	public int guiDepth;
	
	private GameObject cam;
	
	private string alert05 = "To go home, please click first the \"offSeat\" button !";
	
	// Use this for initialization
	void Start () {
		cam = GameObject.FindWithTag("MainCamera");
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void launch_home(){
		
		StartCoroutine(GoHome());
	}
	
	IEnumerator GoHome() {
		if (cam!=null)
		{
			
			Transform playerP = this.transform;
			// If an ancestor's tag contains "my", as with myUnicorn or myRobot, that ancestor is
			// moved instead, so the rider travels with its mount.
			Transform monture = findInParents_ContainInTag(this.transform, "my");
			if (monture != null){
				playerP = monture;
			}
			
			// Inspector references take priority; the lookups by name run only when they are
			// empty.
			if(homePoint == null){
				homePoint = GameObject.Find("ArriveeHomeLamda");
			}
			
			if(GM_HomePoint == null){
				GM_HomePoint = GameObject.Find("ArriveeGM");
			}
			
			cam.GetComponent<Animation>().Play();
			yield return new WaitForSeconds(1f);
			
			// When StaticSwitches.levelCode equals this string, GM_HomePoint is used instead of
			// the regular home point.
			if(StaticSwitches.levelCode == "111111")
			{
				playerP.position = GM_HomePoint.transform.position;
			}
			else
			{
				playerP.position = homePoint.transform.position;
			}	
			
			// Sends the new position immediately when the moved object has a
			// NetworkTransformSender.
			NetworkTransformSender ntwst = playerP.gameObject.GetComponent<NetworkTransformSender>();
			if(ntwst != null)
			{
				ntwst.ForceSendTransform();
			}

			yield return new WaitForSeconds(0.05f);
		}
		else {
			print (" Player ne trouve pas la camera");
		}
	}
	
	/// <summary>
	/// Checks parents only, never trans itself, and returns the nearest match or null.
	/// </summary>
	private Transform findInParents_ContainInTag(Transform trans, string containtag){
		while (trans.parent != null) {
			if (trans.parent.gameObject.tag.Contains(containtag)) return trans.parent;
			else trans = trans.parent;
		}
		return null;
	}
}
