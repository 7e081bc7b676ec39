/*
 * Two shapes for commission documents: CommissionReportViewModel holds the stored fields, and
 * CommissionReportDetailsViewModel repeats them and adds projectName, so one object carries the
 * project label beside the nullable ProjectId.
 */
using System;

namespace WelteLin.ViewModels
{
    public partial class CommissionReportViewModel
    {
        public int CommissionDocumentId { get; set; }
        public int? ProjectId { get; set; }
        public string Name { get; set; }
        public DateTime DateUploaded { get; set; }
        public string CommissionDocument1 { get; set; }
       

    }
    public partial class CommissionReportDetailsViewModel
    {
        public int CommissionDocumentId { get; set; }
        public int? ProjectId { get; set; }
        public string Name { get; set; }
        public DateTime DateUploaded { get; set; }
        public string CommissionDocument1 { get; set; }

        public string projectName { get; set; }


    }

}
