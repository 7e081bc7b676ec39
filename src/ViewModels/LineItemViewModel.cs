/*
 * Two line-item shapes with the same identity, material numbers and nullable package, unit and
 * site type ids. LineItemViewModel also holds its prices as a collection, which is null until
 * assigned; EditLineItemViewModel drops it, so edits carry no price data.
 */
using System.Collections.Generic;

#nullable disable

namespace WelteLin.ViewModels
{
    public class LineItemViewModel
    {
  

        public int LineItemId { get; set; }
        public string SapMaterialId { get; set; }
        public string VendorMaterialNumber { get; set; }
        public string LineItemName { get; set; }
        public int? PackageTypeId { get; set; }
        public int? UnitTypeId { get; set; }
        public int? SiteTypeId { get; set; }



        public ICollection<PriceViewModel> Price { get; set; }
      
    }

    public class EditLineItemViewModel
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
