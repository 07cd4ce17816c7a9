/*
 * VaisseauLight starts the same "VaisseauLumiere" clip on six light objects at once and then
 * writes a debug log line.
 */
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class VaisseauLumiere : MonoBehaviour
{
	/// <summary>
	/// All six slots must be assigned in the inspector; an empty slot throws before the later
	/// lights and the log are reached.
	/// </summary>
	public GameObject[] lumiere = new GameObject[6];

	public virtual void VaisseauLight()
	{
		lumiere[0].GetComponent<Animation>().Play("VaisseauLumiere");
		lumiere[1].GetComponent<Animation>().Play("VaisseauLumiere");
		lumiere[2].GetComponent<Animation>().Play("VaisseauLumiere");
		lumiere[3].GetComponent<Animation>().Play("VaisseauLumiere");
		lumiere[4].GetComponent<Animation>().Play("VaisseauLumiere");
		lumiere[5].GetComponent<Animation>().Play("VaisseauLumiere");
		Debug.Log("LUMIEEEEEERREEEEEEE");
	}

	public virtual void Main()
	{
	}

	public VaisseauLumiere()
	{
		lumiere = new GameObject[6];
	}
}
