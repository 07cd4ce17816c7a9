/*
 * Reads a number from Magnitude3.txt at start and then every 10 seconds, and stores it as score3
 * through the CentraliseurNoir component on centraliseurNoir. Actualiser and Wait call each other,
 * so each read schedules the next one.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class Score3 : UnityEngine.MonoBehaviour
{
	public string fileName;

	public GameObject centraliseurNoir;

	public Score3()
	{
		fileName = "Magnitude3.txt";
	}

	public virtual void Start()
	{
		Actualiser();
	}

	public virtual System.Collections.IEnumerator Wait()
	{
		yield return new WaitForSeconds(10);
		Actualiser();
	}

	public virtual void Actualiser()
	{
		StreamReader streamReader = new StreamReader(fileName);
		string text = streamReader.ReadToEnd();
		streamReader.Close();
		Debug.Log(text);
		float score;
		float.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture.NumberFormat, out score);
		// If the parse fails, score stays 0, and any value outside 0 to 10 also becomes 0, so "-2"
		// gives 0 while "10" is kept.
		if (score < 0 || score > 10f || score == 0)
		{
			score = 0;
			Debug.Log("le code était différent des normes et a été transformé en 0.0");
		}
		RuntimeServices.SetProperty(centraliseurNoir.GetComponent("CentraliseurNoir"), "score3", score);
		StartCoroutine(Wait());
	}
}
