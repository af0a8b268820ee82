using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Mibemex.DocumentConversion
{
    /// <summary>
    /// A file brought into the document editor, turned into page images. Image files (a TIFF may
    /// hold several pages) load here; Word and PDF files need Word on the machine, which this
    /// program drives from the editor, so here they are not Loaded and isWordLoad tells why.
    /// </summary>
    public class Document
    {
        public static readonly List<string> ImageFilter = new List<string> { "*.bmp", "*.gif", "*.jpg", "*.jpeg", "*.png", "*.tif", "*.tiff" };
        public static readonly List<string> DocumentFilter = new List<string> { "*.doc", "*.docx", "*.rtf", "*.pdf" };

        private readonly List<Image> pages = new List<Image>();

        public bool Loaded { get; private set; }
        public bool isWordLoad { get; private set; }

        public Document(string file)
        {
            string extension = "*" + Path.GetExtension(file).ToLowerInvariant();
            if (DocumentFilter.Contains(extension))
            {
                isWordLoad = true;
                Loaded = false;
                return;
            }
            if (!ImageFilter.Contains(extension) || !File.Exists(file))
            {
                Loaded = false;
                return;
            }
            try
            {
                using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(file))))
                {
                    int count = image.FrameDimensionsList.Contains(FrameDimension.Page.Guid) ? image.GetFrameCount(FrameDimension.Page) : 1;
                    for (int i = 0; i < count; i++)
                    {
                        if (count > 1)
                        {
                            image.SelectActiveFrame(FrameDimension.Page, i);
                        }
                        pages.Add(new Bitmap(image));
                    }
                }
                Loaded = pages.Count > 0;
            }
            catch (Exception)
            {
                Loaded = false;
            }
        }

        public Image[] GetPages()
        {
            return pages.ToArray();
        }
    }
}
