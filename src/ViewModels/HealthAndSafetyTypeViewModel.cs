/*
 * Health-and-safety type lookup: an id and the HsType label.
 */
#nullable disable

namespace WelteLin.ViewModels
{
    public  class HealthAndSafetyTypeViewModel
    {
        public int HstypeId { get; set; }
        public string HsType { get; set; }
    }
}
