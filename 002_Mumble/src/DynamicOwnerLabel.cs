/*
 * Labels a shuttle: Start reads ownerName from MA_SpellOwner on parentObject and writes "name's
 * Shuttle" into this object's TextMesh. Without that component nothing changes.
 */
using UnityEngine;

public class DynamicOwnerLabel : MonoBehaviour {

	public Transform parentObject;
	private MA_SpellOwner OwnerNameScrpt;
	public string label = string.Empty;

	// Use this for initialization
	void Start () {
		OwnerNameScrpt = parentObject.GetComponent<MA_SpellOwner>();
		if (OwnerNameScrpt != null) {
			label = OwnerNameScrpt.ownerName + "'s Shuttle";
			TextMesh labelText = transform.GetComponent<TextMesh> ();
			labelText.text = label;
		}
	}
}
