/*
 * NuageOn plays the appearance clips of the outer cloud and the inner cloud together with the
 * light's clip; nothing in this class calls it.
 */
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class NuageLancerAnim : MonoBehaviour
{
	public GameObject nuageExt;

	public GameObject nuageInt;

	public GameObject lumiere;

	public virtual void NuageOn()
	{
		nuageExt.GetComponent<Animation>().Play("NuageExtApparait");
		nuageInt.GetComponent<Animation>().Play("NuageIntApparait");
		lumiere.GetComponent<Animation>().Play("LumiereOn");
	}

	public virtual void Main()
	{
	}

	public NuageLancerAnim()
	{
	}
}
