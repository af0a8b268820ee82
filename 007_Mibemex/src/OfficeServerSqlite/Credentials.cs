/*
 * Maps a credential row to a string key plus a required name and abbreviation, with no practical
 * length limit on any of the three.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServerSqlite
{
    public class Credentials
    {
        [Key()]
        [StringLength(int.MaxValue)]
        public string CredentialID { get; set; }
        [Required()]
        [StringLength(int.MaxValue)]
        public string CredentialName { get; set; }
        [Required()]
        [StringLength(int.MaxValue)]
        public string CredentialAbbreviation { get; set; }
    }
}
