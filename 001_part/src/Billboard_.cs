[System.Serializable]
public class Billboard_ : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform cam;

	public Billboard_()
	{
	}

	public virtual void Update()
	{
		((UnityEngine.Component)this).transform.LookAt(((UnityEngine.Component)cam).transform);
	}
}
