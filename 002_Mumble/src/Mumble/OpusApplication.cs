/*
 * Opus application modes, keeping the numeric values that the Opus library defines.
 */
using UnityEngine;

namespace Mumble
{
    public enum OpusApplication : int
    {
        Voip = 2048,
        Audio = 2049,
        RestrictedLowDelay = 2051
    }
}
