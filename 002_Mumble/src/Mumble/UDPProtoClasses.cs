/*
 * Callback type that receives crypt setup data as a byte array.
 */
namespace Mumble
{
    public delegate void UpdateOcbServerNonce(byte[] cryptSetup);
}
