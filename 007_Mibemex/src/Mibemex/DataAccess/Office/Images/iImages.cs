/*
 * Pairs an image ID with the image's raw bytes.
 */
namespace Mibemex.DataAccess.Office.Images
{
	public interface iImages
	{
		string ImageID { get; set; }
		byte[] PhysicalImage { get; set; }
	}
}
