/*
 * One selectable quote line: a line item with its package type, price, unit, site type and
 * supplier, plus the quantity chosen for the quote.
 */
namespace WelteLin.ViewModels
{
    public class CreatQuoteLineItemViewModel
    {
        public int? LineItemId { get; set; }
        public string LineItemName { get; set; }
        public string PackageTypeName { get; set; }
        public double Price { get; set; }
        public string? SapMaterialId { get; set; }
        public string? VendorMaterialNumber { get; set; }
        public string? UnitName { get; set; }
        public int quantity { get; set; }
        public string? SiteTypeName { get; set; }
        public int SupplierId { get; set; }
        public string? SupplierName { get; set; }
    }
}
