/*
 * Line item with one price and its set date, and package, unit and site types given by name rather
 * than id; LineItemId is nullable.
 */
using System;

namespace WelteLin.ViewModels
{
    public partial class GetLineItemPricesViewModel
    {
        public int? LineItemId { get; set; }
        public string LineItemName { get; set; }
        public double Price { get; set; }
        public DateTime PriceSetDate { get; set; }
        public string SapMaterialId { get; set; }
        public string VendorMaterialNumber { get; set; }
        public string PackageTypeName { get; set; }
        public string UnitName { get; set; }
        public string SiteTypeName { get; set; }
    }
}
