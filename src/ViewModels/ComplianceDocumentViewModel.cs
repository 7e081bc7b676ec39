/*
 * Compliance document with name, description, upload date and ComplianceDocument1, tied to a
 * project through the nullable ProjectId.
 */
using System;

namespace WelteLin.ViewModels
{
    public partial class ComplianceDocumentViewModel
    {

        public int ComplianceDocumentId { get; set; }
        public int? ProjectId { get; set; }
        public string Name { get; set; }
        public string ComplianceDocumentDescription { get; set; }
        public DateTime DateUploaded { get; set; }
        public string ComplianceDocument1 { get; set; }
    }


}
