/*
 * One status description and its count, nested under a SiteTypeStatus.
 */
namespace WelteLin.ViewModels.ReportingViewModels
{
    public class StatusesPerSiteType
    {
        public string statusDescription { get; set; }
        public int Total { get; set; }
    }
}
