/*
 * Options naming which speakers to create: all, or subsets in the room.
 */
namespace Mumble
{
    public enum SpeakerCreationMode
    {
        ALL,
        IN_ROOM,
        IN_ROOM_NOT_SERVER_MUTED,
        IN_ROOM_NO_MUTE
    }
}
