namespace Mibemex.UIControls
{
    /// <summary>
    /// Interface that abstract class <see cref="frmReportViewer" /> can use for its constructor parameter
    /// to allow the logic to display different data in its query boxes depending on the object passed.
    /// </summary>
    public interface iReportViewer
    {
        /// <summary>
        /// This Method takes in a bool to determine if it is a iReportHelper type object being passed or not.
        /// </summary>
        /// <param name="isReportViewer">true if passing in a iReportHelper, false otherwise.</param>
        void HandleReportViewer(bool isReportViewer);
    }
}
