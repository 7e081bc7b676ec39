/*
 * Acceptance document with creation and acceptance dates, notes, AcceptanceDocument1 and
 * projectName beside the nullable ProjectId. Both dates are non-nullable and default to
 * DateTime.MinValue.
 */
using System;

#nullable disable

namespace WelteLin.ViewModels
{
    public partial class AcceptanceDocumentViewModel
    {
        public int AcceptanceDocumentId { get; set; }
        public int? ProjectId { get; set; }
        public string AcceptanceDocumentName { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime AcceptedDate { get; set; }
        public string Notes { get; set; }
        public string AcceptanceDocument1 { get; set; }
        public string projectName { get; set; }
    }
}
