/*
 * Plain value holder for six animator parameters, used to snapshot and restore an avatar's pose.
 * sit_on and no_sit fill Sit and NoSit.
 */
using UnityEngine;

public class AvatarAnim {

	public AvatarAnim(float NoPAnim, float NoDanse, bool Grounded, bool Lotus, bool sit_on, float no_sit ) {
		this.NoPAnim = NoPAnim;
		this.NoDanse = NoDanse;
		this.Grounded = Grounded;
		this.Lotus = Lotus;
		this.Sit = sit_on;
		this.NoSit = no_sit;
	}

	public float NoPAnim {get; set;}
	public float NoDanse {get; set;}
	public bool Grounded {get; set;}
	public bool Lotus {get; set;}
	public bool Sit {get; set;}
	public float NoSit {get; set;}

}
