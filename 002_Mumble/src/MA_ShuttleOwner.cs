/*
 * Data component holding an owner's numeric code and display name.
 */
using UnityEngine;

public class MA_ShuttleOwner : MonoBehaviour {

	public int ownerCode;
	public string ownerName;
}
