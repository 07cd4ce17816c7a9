/*
 * Once this object is tagged Cible, Definir runs a single time because switchy stays set, storing
 * cible's X scale divided by 5000 in preclasse.
 */
using Boo.Lang.Runtime;

[System.Serializable]
public class GetClass : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject cible;

	public float preclasse;

	public bool switchy;

	public GetClass()
	{
	}

	public virtual void Update()
	{
		if (tag == "Cible" && !switchy)
		{
			Definir();
		}
	}

	public virtual void Definir()
	{
		switchy = true;
		// Example: an X scale of 2500 gives 0.5.
		preclasse = cible.transform.localScale.x / 5000;
		UnityEngine.Debug.Log(RuntimeServices.op_Addition("preclasse vaut ", preclasse));
	}
}
