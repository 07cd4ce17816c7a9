/*
 * Serializable frame-sequence settings: total count, first frame, starting frame, and a random
 * flag.
 */
using UnityEngine;
using System;

[Serializable]
public class dotATSequence
{
	public int totalFrames;
	public int firstFrame;
	public int startingFrame;
	public bool randomly;
}
