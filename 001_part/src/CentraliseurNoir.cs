/*
 * Holds five static scores that Score1 to Score5 write, and every 15 seconds sums them into
 * megaScore and logs it. Update starts EnvoiScore only while switchy is false, and the coroutine
 * sets switchy at once so that only one wait runs at a time.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class CentraliseurNoir : UnityEngine.MonoBehaviour
{
	[NonSerialized]
	public static float score1;

	[NonSerialized]
	public static float score2;

	[NonSerialized]
	public static float score3;

	[NonSerialized]
	public static float score4;

	[NonSerialized]
	public static float score5;

	[NonSerialized]
	public static float megaScore;

	public bool switchy;

	public CentraliseurNoir()
	{
	}

	public virtual void Update()
	{
		if (!switchy)
		{
			StartCoroutine(EnvoiScore());
		}
	}

	public virtual IEnumerator EnvoiScore()
	{
		switchy = true;
		megaScore = score1 + score2 + score3 + score4 + score5;
		UnityEngine.Debug.Log(RuntimeServices.op_Addition("le score megaScore est ", megaScore));
		yield return new UnityEngine.WaitForSeconds(15);
		// Clearing switchy lets the next Update start the next sum.
		switchy = false;
	}
}
