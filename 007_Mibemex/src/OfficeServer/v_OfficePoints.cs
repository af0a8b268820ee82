/*
 * Keyed by OfficeID, with rowXML read from an xml-typed column into a plain string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServer
{
    public class v_OfficePoints
    {
        [Key]
        [StringLength(50)]
        public string OfficeID { get; set; }
        [Column(TypeName = "xml")]
        public string rowXML { get; set; }

    }
}
