/*
 * Health-and-safety record with Hstype, a type label, beside the nullable HstypeId, plus name,
 * creation date, description and HsFile.
 */
using System;

#nullable disable

namespace WelteLin.ViewModels
{
    public partial class HealthandSafetyDetailsViewModel
    {
   
        public int HealthAndSafetyId { get; set; }
        public string Name { get; set; }
        public DateTime CreatedDate { get; set; }
        public string HealthAndSafetyDescription { get; set; }
        public string HsFile { get; set; }
        public int? HstypeId { get; set; }

        public string Hstype { get; set; }
    }
}
