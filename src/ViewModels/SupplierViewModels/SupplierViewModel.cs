/*
 * A supplier's contact, VAT and address details, all held as strings. Phone, fax, VAT and zip code
 * values therefore keep leading zeros and formatting that numeric types would lose.
 */
using WelteLin.Models;
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;

namespace WelteLin.ViewModels.SupplierViewModels
{
    public class SupplierViewModel
    {
        public int SupplierId { get; set; }

        public string SupplierName { get; set; }

        public string Email { get; set; }

        public string SupplierTelNo { get; set; }

        public string SupplierFaxNo { get; set; }

        public string SupplierVatNo { get; set; }

        public string SupplierPoBox { get; set; }

        public string SupplierStreetAddress { get; set; }

        public string SupplierCity { get; set; }


        public string SupplierProvince { get; set; }

        public string SupplierZipCode { get; set; }
    }
}
