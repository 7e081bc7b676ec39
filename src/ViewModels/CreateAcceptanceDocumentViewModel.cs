/*
 * Input for creating an acceptance document: the same fields as AcceptanceDocumentViewModel
 * without projectName, so the project is named only by ProjectId.
 */
using System;

#nullable disable

namespace WelteLin.ViewModels
{
    public partial class CreateAcceptanceDocumentViewModel
    {
        public int AcceptanceDocumentId { get; set; }
        public int? ProjectId { get; set; }
        public string AcceptanceDocumentName { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime AcceptedDate { get; set; }
        public string Notes { get; set; }
        public string AcceptanceDocument1 { get; set; }
    }
}
