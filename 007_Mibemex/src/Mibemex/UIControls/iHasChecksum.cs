/*
 * Lets any implementing type expose a settable checksum as a byte array.
 */
namespace Mibemex.UIControls
{
	public interface iHasChecksum
	{
		byte[] CheckSum { get; set; }
	}
}
