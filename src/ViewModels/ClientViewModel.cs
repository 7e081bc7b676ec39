/*
 * Client contact and company details. Every number field, phone, fax, VAT, zip and registration,
 * is held as a string, so leading zeros and formatting are kept as given.
 */
using WelteLin.Models;

#nullable disable

namespace WelteLin.ViewModels
{
    public partial class ClientViewModel
    {
        public int ClientId { get; set; }
        public string ClientName { get; set; }
        public string Email { get; set; }
        public string TelNo { get; set; }
        public string FaxNo { get; set; }
        public string VatNo { get; set; }
        public string PoBox { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string Province { get; set; }
        public string ZipCode { get; set; }
        public string CompanyRegNo { get; set; }
    }
}
