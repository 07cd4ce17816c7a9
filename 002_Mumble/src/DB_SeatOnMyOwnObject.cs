/*
 * A seat on one of the player's own vehicles (robot, shuttle, unicorn): the menu's "Object seat"
 * button finds it under the vehicle by this type and calls OffSeat to get the player off.
 */
using UnityEngine;

public abstract class DB_SeatOnMyOwnObject : MonoBehaviour
{
    public abstract void OffSeat();
}
