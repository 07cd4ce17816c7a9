/*
 * A parameterless end callback type and when registration happens.
 */
using UnityEngine;

public delegate void OnEndCallback();
public enum RegisterTime
{
	OnAwake,
	OnStart,
	OnUpdate,
	Manual
}
