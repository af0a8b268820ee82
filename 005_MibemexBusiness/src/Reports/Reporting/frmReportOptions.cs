using System;
using System.Text;
using System.Windows.Forms;

namespace Mibemex.Business.Reports.Reporting
{
    /// <summary>
    /// The report options form. Only its MHTML wrapper is used: frmReportOptionsMin writes the
    /// XSLT output through it to an .mht file that Excel opens and saves as .xlsx.
    /// </summary>
    public class frmReportOptions : Form
    {
        /// <summary>
        /// Wraps one HTML page as a single-part MIME "multipart/related" (MHTML) document. The
        /// page is located as name + ".htm" and sent as UTF-8, which is how the caller writes the
        /// result.
        /// </summary>
        public static string makeMhtml(string name, string html)
        {
            string boundary = "----=_NextPart_Mibemex_" + Guid.NewGuid().ToString("N");
            StringBuilder mht = new StringBuilder();
            mht.Append("MIME-Version: 1.0\r\n");
            mht.Append("Content-Type: multipart/related; boundary=\"" + boundary + "\"; type=\"text/html\"\r\n");
            mht.Append("\r\n");
            mht.Append("--" + boundary + "\r\n");
            mht.Append("Content-Location: file:///" + Uri.EscapeDataString(name) + ".htm\r\n");
            mht.Append("Content-Transfer-Encoding: 8bit\r\n");
            mht.Append("Content-Type: text/html; charset=\"utf-8\"\r\n");
            mht.Append("\r\n");
            mht.Append(html);
            mht.Append("\r\n");
            mht.Append("--" + boundary + "--\r\n");
            return mht.ToString();
        }
    }
}
