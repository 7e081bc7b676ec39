/*
 * Line item with material numbers, a nullable UnitTypeId alongside UnitName, and a single double
 * Price.
 */
namespace WelteLin.ViewModels
{
    public partial class GetLineItemViewModel
    {


       public int LineItemId { get; set; }
        public string LineItemName { get; set; }
        public string VendorMaterialNumber { get; set; }
        public string SapMaterialId { get; set; }
       public int? UnitTypeId { get; set; }
        public string UnitName { get; set; }
        public double Price { get; set; }
    }
}
