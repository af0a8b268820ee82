/*
 * Plain carrier for one credential's ID, name and abbreviation, with no logic of its own.
 */
namespace Mibemex.DataAccess.Office.Credentials
{
    public class clsCredentialsData
    {
        #region Properties

        public string CredentialID { get; set; }
        public string Credentialname { get; set; }
        public string CredentialAbbreviation { get; set; }
        #endregion
    }
}
