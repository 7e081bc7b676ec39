/*
 * Pairs a site type description with one total count.
 */
namespace WelteLin.ViewModels.ReportingViewModels
{
    public class SiteTypeTotals
    {
        public string SiteTypeDescription { get; set; }

        public int Total { get; set; }
    }
}
