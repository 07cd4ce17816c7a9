/*
 * Namespace of the dotHSK door kit named by dotHskDoor.2.cs and dotHskGate.cs; they use no type from it.
 */
namespace dotHSK.Robot
{
}
