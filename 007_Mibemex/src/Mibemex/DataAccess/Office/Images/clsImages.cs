/*
 * Stores images as byte arrays in the Images set of an efOffice context and reads them back. Each
 * method opens and disposes its own context from the shared clsOffice. One AddImage overload
 * re-encodes a System.Drawing image as JPEG at quality 90 before storing it, and the other stores
 * the given bytes unchanged. GetImage returns the raw bytes, while GetImageData decodes them into
 * a Bitmap and turns any failure into null.
 */
#region
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using OfficeServer;
#endregion

namespace Mibemex.DataAccess.Office.Images
{
    internal class clsImages
    {
        private clsOffice cls_Office;

        public clsImages( clsOffice _Office )
        {
            cls_Office = _Office;
        }

        /// <summary>
        /// First throws InvalidOperationException when no row has this ID, so in that case nothing
        /// is removed or saved.
        /// </summary>
        public void DeleteImage(string _ImageID)
        {
            using( efOffice ef_Office = cls_Office.GetEntity() )
            {
                var Image = ef_Office.Images.Where( p => p.ImageID == _ImageID );
                OfficeServer.Images I = Image.First();
                ef_Office.Images.Remove( I );
                ef_Office.SaveChanges();
            }
        }

        public void AddImage(string _ImageID, Image _PhysicalImage)
        {
            using( efOffice ef_Office = cls_Office.GetEntity() )
            {
                OfficeServer.Images I = new OfficeServer.Images();
                I.ImageID = _ImageID;
                // One encoder parameter, quality 90 on the 0 to 100 scale, is paired with the JPEG
                // codec that GetEncoderInfo finds.
                EncoderParameters ep = new EncoderParameters( 1 );
                ImageCodecInfo myImageCodecInfo = GetEncoderInfo( "image/jpeg" );
                ep.Param[0] = new EncoderParameter( Encoder.Quality, 90L );
                MemoryStream filestream = new MemoryStream();
                _PhysicalImage.Save( filestream, myImageCodecInfo, ep );
                // ToArray copies the whole contents of the stream, whatever its current position.
                I.PhysicalImage = filestream.ToArray();
                ef_Office.Images.Add( I );
                ef_Office.SaveChanges();
            }
        }

        public void AddImage(string _ImageID, byte[] _PhysicalImage)
        {
            using( efOffice ef_Office = cls_Office.GetEntity() )
            {
                OfficeServer.Images I = new OfficeServer.Images();
                I.ImageID = _ImageID;
                I.PhysicalImage = _PhysicalImage;
                ef_Office.Images.Add( I );
                ef_Office.SaveChanges();
            }
        }

        public string GetImageID(string _PageID)
        {
            return "";
        }

        /// <summary>
        /// Scans the installed GDI+ encoders for an exact MIME type match and returns null when
        /// none is installed for that type.
        /// </summary>
        public static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            // Get image codecs for all image formats
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();

            // Find the correct image codec
            for (int i = 0; i < codecs.Length; i++)
            {
                if (codecs[i].MimeType == mimeType)
                {
                    return codecs[i];
                }
            }
            return null;
        }

        public clsImagesData GetImageData(string imageID)
        {
            using( efOffice ef_Office = cls_Office.GetEntity() )
            {
                // Any failure, including no matching row or bytes that cannot be decoded as an
                // image, becomes a null result.
                try
                {
                    Image image = new Bitmap( new MemoryStream( ef_Office.Images.Where( i => i.ImageID == imageID ).Select( i => i.PhysicalImage ).First() ) );
                    return new clsImagesData { ImageID = imageID, PhysicalImage = (Bitmap)image };
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// First throws InvalidOperationException when the ID is unknown, unlike GetImageData,
        /// which returns null.
        /// </summary>
        public byte[] GetImage(string str_ImageID)
        {
            using( efOffice ef_Office = cls_Office.GetEntity() )
            {
                byte[] img = ef_Office.Images.Where( i => i.ImageID == str_ImageID ).Select( i => i.PhysicalImage ).First();
                return img;
            }
        }
    }
}
