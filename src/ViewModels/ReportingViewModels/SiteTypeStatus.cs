/*
 * Groups per-status counts under one site type description for reporting.
 */
using System.Collections.Generic;

namespace WelteLin.ViewModels.ReportingViewModels
{
    public class SiteTypeStatus
    {
        public string SiteTypeDescription { get; set; }
        public List<StatusesPerSiteType> statusses { get; set; }
    }
}
