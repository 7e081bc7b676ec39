/*
 * Invoice type lookup: an id and a description.
 */
#nullable disable

namespace WelteLin.ViewModels
{
    public partial class InvoiceTypeViewModel
    {
        public int InvoiceTypeId { get; set; }
        public string InvoiceTypeDescription { get; set; }
    }
}
