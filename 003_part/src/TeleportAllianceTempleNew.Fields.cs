/*
 * Fields of TeleportAllianceTempleNew: a destination transform and a cached camera object.
 */
using UnityEngine;

public partial class TeleportAllianceTempleNew
{
	public Transform destination;

	private GameObject cam;
}
