/*
 * Each frame, checks whether this object's grandparent carries the chair tag and, if so, logs it
 * and sends Sit to this object's components again every frame.
 */
using UnityEngine;

public class AmISit : MonoBehaviour {

	private	AvatarAnimController avatarAnim;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(transform.parent !=null){
			if (transform.parent.parent !=null){
				if(transform.parent.parent.CompareTag("chair")){
					print("dans AmISit, i am !!");
					
					SendMessage("Sit");
				}
				else {
					return;
				}
			}

			else if(transform.Find("chair00")) 
				{		print ("dans AmISit, i am on chair 00 !!");
						return ;
						}
		}
	}
}
