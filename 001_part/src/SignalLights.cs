/*
 * FeuOn switches both signal objects on and FeuOff switches both off, through the legacy
 * GameObject.active flag.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable]
public class SignalLights : MonoBehaviour
{
	public GameObject FirstSignal;

	public GameObject SecondSignal;

	public virtual void FeuOn()
	{
		FirstSignal.active = true;
		SecondSignal.active = true;
	}

	public virtual void FeuOff()
	{
		FirstSignal.active = false;
		SecondSignal.active = false;
	}

	public virtual void Main()
	{
	}

	public SignalLights()
	{
	}
}
