/*
 * Health-and-safety record referencing its type only by the nullable HstypeId, with name, date,
 * description and HsFile.
 */
using System;

#nullable disable

namespace WelteLin.ViewModels
{
    public partial class HealthAndSafetyViewModel
    {
        public int HealthAndSafetyId { get; set; }
        public string Name { get; set; }
        public DateTime CreatedDate { get; set; }
        public string HealthAndSafetyDescription { get; set; }
        public string HsFile { get; set; }
        public int? HstypeId { get; set; }
    }
}
