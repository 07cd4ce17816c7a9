/// <summary>
/// Entering this trigger hides eauExt and shows eauInt, and leaving it swaps them back.
/// </summary>
[System.Serializable]
public class EauTrigger : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject eauExt;

	public UnityEngine.GameObject eauInt;

	public EauTrigger()
	{
	}

	public virtual void OnTriggerEnter()
	{
		eauExt.active = false;
		eauInt.active = true;
	}

	public virtual void OnTriggerExit()
	{
		eauExt.active = true;
		eauInt.active = false;
	}
}
