/*
 * Line item identity and material numbers with nullable package, unit and site type ids, and no
 * price.
 */
namespace WelteLin.ViewModels
{
    public partial class LineItemPriceViewModel
    {
        public int LineItemId { get; set; }
        public string SapMaterialId { get; set; }
        public string VendorMaterialNumber { get; set; }
        public string LineItemName { get; set; }
        public int? PackageTypeId { get; set; }
        public int? UnitTypeId { get; set; }
        public int? SiteTypeId { get; set; }
    }
}
