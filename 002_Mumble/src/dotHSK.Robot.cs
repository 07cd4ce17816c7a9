/*
 * Namespace of the dotHSK door kit named by dotHskDoorEnums.cs and dotHskGate.cs; they use no type from it.
 */
namespace dotHSK.Robot
{
}
