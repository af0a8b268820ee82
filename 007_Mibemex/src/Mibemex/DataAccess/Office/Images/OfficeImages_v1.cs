/*
 * Wraps a stored image as an ID plus encoded bytes, decoding a Bitmap only on demand, and copies
 * it into either of two Entity Framework image entities. Instances come from an entity of either
 * store or from an XML element whose Img child holds base64 bytes. CopyProperties then looks up a
 * row with the same ImageID in the chosen context and fills that row, the passed entity or a new
 * one. Equality and hashing use ImageID alone, and the Images class at the end forwards add,
 * delete and lookup calls to one clsImages built over its own clsOffice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

using System.ComponentModel;

using System.Data.SQLite;

using System.Windows.Forms;
using System.Drawing;



namespace Mibemex.DataAccess.Office.Images
{
    /*IMAGES START*/
    public class clsImagesData 
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Decoded form of imageSource, built lazily by the PhysicalImage getter or assigned
        /// directly; assigning it does not change imageSource.
        /// </summary>
        private Bitmap imgPhysicalImage;

        private string strImageID;
        public string ImageID
        {
            get
            {
                return strImageID;
            }
            set
            {
                if (strImageID != value)
                {
                    strImageID = value;
                    OnPropertyChanged("ImageID");
                }
            }
        }

        /// <summary>
        /// Encoded image bytes as read from a store or XML; when present, CopyProperties writes
        /// these rather than re-encoding the bitmap.
        /// </summary>
        byte[] imageSource;
        /// <summary>
        /// Backs imgPhysicalImage: a GDI+ Bitmap created from a stream needs that stream kept open
        /// for the bitmap's lifetime, so the stream lives in a field and is disposed together with
        /// the bitmap.
        /// </summary>
        System.IO.MemoryStream imageStream = new System.IO.MemoryStream();
        /// <summary>
        /// Disposes the bitmap and its stream but keeps imageSource, so a later read of
        /// PhysicalImage decodes a fresh bitmap into a new stream.
        /// </summary>
        public void ReleaseImage() {
            imgPhysicalImage?.Dispose();
            imageStream?.Dispose();
            imageStream = null;
            imgPhysicalImage = null;
        }

        public System.Drawing.Bitmap PhysicalImage
        {
            get
            {
                
                // Decodes only when nothing is cached and bytes exist; with no bytes and no
                // assigned bitmap the getter returns null.
                if (imgPhysicalImage == null && imageSource != null)
                {
                    
                    if (imageStream == null)
                    {
                        imageStream = new System.IO.MemoryStream();
                    }
                    else
                    {
                        // Truncating first clears bytes left from an earlier decode before the
                        // stream is resized to exactly the source length, e.g. 2048 bytes, and
                        // refilled.
                        imageStream.SetLength(0);
                    }
                    imageStream.SetLength(imageSource.Length);
                    imageStream.Write(imageSource, 0, imageSource.Length);
                    // Rewinds so the Bitmap constructor reads from the first byte.
                    imageStream.Position = 0;
                    imgPhysicalImage = new System.Drawing.Bitmap(imageStream);
                }
                return imgPhysicalImage;
            }
            set
            {
                if (imgPhysicalImage != value)
                {
                    imgPhysicalImage = value;
                    OnPropertyChanged("PhysicalImage");
                }
            }
        }


        /// <summary>
        /// Compares a data object with an entity by ImageID only; two nulls count as equal, so
        /// comparing against (iImages)null works as a null test.
        /// </summary>
        public static bool operator ==(clsImagesData first, Mibemex.DataAccess.Office.Images.iImages second)
        {
            bool blEquals = true;
            if ((object)first == (object)second)
                return true;
            if ((object)first == null || (object)second == null)
                return false;



            blEquals = blEquals && ((first.ImageID == second.ImageID));

            return blEquals;
        }
        public static bool operator !=(clsImagesData first, Mibemex.DataAccess.Office.Images.iImages second)
        {
            return !(first == second);
        }
        /// <summary>
        /// The conversions copy the byte array reference, not a decoded image; the bitmap is
        /// decoded on first access to PhysicalImage.
        /// </summary>
        public static explicit operator clsImagesData(OfficeServer.Images orig)
        {
            return new clsImagesData
            {
                ImageID = orig.ImageID,
                imageSource = orig.PhysicalImage
            };
        }
        public static explicit operator clsImagesData(OfficeServerSqlite.Images orig)
        {
            return new clsImagesData
            {
                ImageID = orig.ImageID,
                imageSource = orig.PhysicalImage
            };
        }
        /// <summary>
        /// Expects ImageID and Img child elements; a missing child throws on .Value and invalid
        /// base64 throws FormatException.
        /// </summary>
        public static explicit operator clsImagesData(System.Xml.Linq.XElement orig)
        {
            return new clsImagesData
            {
                ImageID = orig.Element("ImageID").Value,
                imageSource = Convert.FromBase64String(orig.Element("Img").Value)
            };
        }

        /// <summary>
        /// Returns the entity to save for orig, or null: an existing row with the same ImageID in
        /// the context wins over dest, otherwise the passed dest is used, or a new entity when dest
        /// is null. ef_Office must be an efOffice when isOfficeServer is true and an efOfficeSqlite
        /// otherwise, or the cast throws.
        /// </summary>
        public static iImages CopyProperties(clsImagesData orig, object dest, System.Data.Entity.DbContext ef_Office,
            bool isOfficeServer=true)
        {
            bool pg_exists = false;
            if (dest != null)
            {
                // A null orig with a non-null dest clears dest, so the call returns null.
                if (orig == (iImages)null)
                    dest = null;
                else
                {
                    if (isOfficeServer)
                    {
                        var qry = from o in ((OfficeServer.efOffice)ef_Office).Images
                                  where o.ImageID == orig.ImageID
                                  select o;

                        if (qry.Any())
                        {
                            dest = qry.First();
                            pg_exists = true;
                        }
                    }
                    else
                    {
                        var qry = from o in ((OfficeServerSqlite.efOfficeSqlite)ef_Office).Images
                                  where o.ImageID == orig.ImageID
                                  select o;

                        if (qry.Any())
                        {
                            dest = qry.First();
                            pg_exists = true;
                        }
                    }
                }

            }
            else
            {
                // With dest null this is true whenever orig is non-null; a null orig leaves dest
                // null and the method returns null.
                if (orig != ((iImages)dest))
                {
                    if (isOfficeServer)
                    {
                        var qry = from o in ((OfficeServer.efOffice)ef_Office).Images
                                  where o.ImageID == orig.ImageID
                                  select o;
                        if (qry.Any())
                        {
                            dest = qry.First();
                            pg_exists = true;
                        }
                        else if (dest == null)
                            dest = new OfficeServer.Images();
                    }
                    else
                    {
                        var qry = from o in ((OfficeServerSqlite.efOfficeSqlite)ef_Office).Images
                                  where o.ImageID == orig.ImageID
                                  select o;
                        if (qry.Any())
                        {
                            dest = qry.First();
                            pg_exists = true;
                        }
                        else if (dest == null)
                            dest = new OfficeServerSqlite.Images();
                    }
                }
            }

            if (dest == null)
                return null;

            else if (orig != (iImages)null)
            {
                // The dest cast must match isOfficeServer; a caller-supplied dest of the other
                // store's type throws InvalidCastException.
                if (isOfficeServer)
                    return CopyProperties(orig, (OfficeServer.Images)dest, isOfficeServer, pg_exists);
                else
                    return CopyProperties(orig, (OfficeServerSqlite.Images)dest, isOfficeServer, pg_exists);
            }

            return null;
        }
        /// <summary>
        /// Always sets ImageID, but writes image bytes only for a row not yet stored, so an
        /// existing row keeps its saved image even if orig carries a different one.
        /// </summary>
        private static iImages CopyProperties(clsImagesData orig, iImages dest, bool isOfficeServer, bool imageExistsAlready)
        {
            dest.ImageID = orig.ImageID;

            if (!imageExistsAlready)
            {
                if (orig.imageSource != null)
                    dest.PhysicalImage = orig.imageSource;                
                else
                {

                    // Without bytes the bitmap is re-encoded as JPEG at quality 90, so
                    // orig.PhysicalImage must be set on this path.
                    System.Drawing.Imaging.EncoderParameters encoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
                    System.Drawing.Imaging.ImageCodecInfo jpegCodec = clsImages.GetEncoderInfo("image/jpeg");
                    encoderParameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
                    System.IO.MemoryStream imageStream = new System.IO.MemoryStream();



                    orig.PhysicalImage.Save(imageStream, jpegCodec, encoderParameters);
                    dest.PhysicalImage = imageStream.ToArray();
                }
                
            }

            return dest;
        }

        /// <summary>
        /// The copy shares the same byte array and starts with no decoded bitmap or stream, so
        /// releasing one object's image does not affect the other.
        /// </summary>
        public clsImagesData Clone()
        {
            return new clsImagesData
            {
                ImageID = this.ImageID,
                imageSource = imageSource
            };
        }
        /// <summary>
        /// Property names are raised with an Images. prefix, e.g. ImageID is reported as
        /// Images.ImageID.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this,
                    new PropertyChangedEventArgs("Images." + propertyName));
            }
        }

        /// <summary>
        /// Matches any clsImagesData with the same ImageID, consistent with GetHashCode, which
        /// hashes strImageID alone; a null ID hashes without throwing.
        /// </summary>
        public override bool Equals(object obj)
        {

            clsImagesData data = obj as clsImagesData;
            return data != null &&
                   data.ImageID == ImageID;
        }

        public override int GetHashCode()
        {
            var hashCode = -1497331681;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strImageID);
            return hashCode;
        }
    }
    /// <summary>
    /// Each instance builds its own clsOffice and clsImages, and every method passes its arguments
    /// unchanged to that clsImages.
    /// </summary>
    public class Images
    {
        clsOffice cls_Office;
        clsImages cls_Images;

        public Images()
        {
            cls_Office = new clsOffice();
            cls_Images = new clsImages(cls_Office);
        }

        
        public void DeleteImage(string _ImageID)
        {
            cls_Images.DeleteImage(_ImageID);
        }
        public void AddImage(string _ImageID, System.Drawing.Image _PhysicalImage)
        {
            cls_Images.AddImage(_ImageID, _PhysicalImage);
        }
        public void AddImage(string _ImageID, byte[] _PhysicalImage)
        {
            cls_Images.AddImage(_ImageID, _PhysicalImage);
        }

        public string GetImageID(string _PageID)
        {
            return cls_Images.GetImageID(_PageID);
        }

        public clsImagesData GetImageData(string _ImageID)
        {
            return cls_Images.GetImageData( _ImageID);
        }

        public byte[] GetImage(string _ImageID)
        {
            return cls_Images.GetImage( _ImageID);
        }
    }

    /*IMAGES END*/
}
