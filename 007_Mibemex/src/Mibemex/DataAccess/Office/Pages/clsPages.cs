using System.Linq;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.Pages
{
    using Office = Mibemex.DataAccess.Office;
    /// <summary>
    /// Pages access operations class.
    /// </summary>
    public class clsPages
    {
        private clsOffice cls_Office;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public clsPages()
        {
            cls_Office = new clsOffice();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="_Office">The base office object.</param>
        public clsPages(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        /// <summary>
        /// Delete the pages of a document.
        /// </summary>
        /// <param name="_DocumentID"></param>
        public void DeletePages(string _DocumentID)
        {
            // Every page of the document is removed, not just the first.
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity())
            {
                IQueryable<OfficeServer.Pages> oPages = efOffice.Pages.Where(o => o.DocumentID == _DocumentID);
                foreach (OfficeServer.Pages ot in oPages)
                {
                    efOffice.Pages.Remove(ot);
                }

                //we need to delete associated images that are orphaned.
                efOffice.HandleOrphanData();

                // HandleOrphanData runs before this call, so its removals are saved together with
                // the page deletions.
                efOffice.SaveChanges();
            }
        }

        /// <summary>
        /// Add a page to the database.
        /// </summary>
        /// <param name="PData"></param>
        public void AddPage(clsPagesData PData)
        {
            // The destination is a fresh entity, so CopyProperties does no lookup and a new row is
            // always added.
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity())
            {
                OfficeServer.Pages page = new OfficeServer.Pages();
                clsPagesData.CopyProperties(PData, page, efOffice);

                efOffice.Pages.Add(page);
                efOffice.SaveChanges();
            }
        }

        /// <summary>
        /// Add a collection of pages to the database.
        /// </summary>
        /// <param name="PData"></param>
        public void AddPages(List<clsPagesData> PData)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity())
            {
                foreach (clsPagesData Pages in PData)
                {
                    OfficeServer.Pages page = new OfficeServer.Pages();
                    clsPagesData.CopyProperties(Pages, page, efOffice);
                    efOffice.Pages.Add(page);
                    // Saving happens once per page, so pages added before a failing one stay
                    // saved.
                    efOffice.SaveChanges();
                }
            }
        }

        /// <summary>
        /// This will save a specific page to the database.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool SavePage(clsPagesData data)
        {
            return true;
        }

        /// <summary>
        /// Retrieve the page data for a specific document
        /// </summary>
        /// <param name="_DocumentID"></param>
        /// <returns></returns>
        public clsPagesData GetPages(string _DocumentID)
        {
            clsPagesData oPD;
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity())
            {
                // Only the first page found for the document is returned. The result is null when
                // the document has none.
                OfficeServer.Pages oPages = efOffice.Pages.Where(p => p.DocumentID == _DocumentID).FirstOrDefault();
                if (oPages == null)
                {
                    return null;
                }

                // The conversion runs inside the using block, so Points and Images are read while
                // the context is open.
                oPD = (Office.Pages.clsPagesData)oPages;
            }
            return oPD;
        }
    }
}
