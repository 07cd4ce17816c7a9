/*
 * UDP tunnel packet kinds; declaration order gives the values 0 through 4.
 */
using UnityEngine;

namespace Mumble
{
    public enum UDPType
    {
        CeltAlphaAudio,
        Ping,
        Speex,
        CeltBetaAudio,
        Opus
    }
}
