/*
 * Carries a project ID and an invoice amount, with the amount kept as text.
 */
namespace WelteLin.Controllers.Invoicing
{
    public class GenerateInvoicePackage
    {
        public int projectId { get; set; }
        public string InvoiceAmount { get; set; }
    }
}
