/*
 * Carries one site's construction details to and from a view: the start date, the address and site
 * contact, the enclosure and fencing specs, the items installed, and the cooling equipment data.
 */
using System;

namespace WelteLin.ViewModels.ConstructionDetailsViewModel
{
    public class ConstructionDetailsViewModel
    {
        /// <summary>
        /// Nullable, so the form can leave the start date unset instead of defaulting to
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? ConstructionStartDate { get; set; }

        public string SiteAddress { get; set; }

        public int? Area { get; set; }

        public string TypeOfInstallation { get; set; }

        public string SiteContactPersonName { get; set; }

        public string SiteContactPersonNumber { get; set; }

        public string SiteSize { get; set; }

        public string SizeOfEquipmentHousing { get; set; }

        public string Fencing { get; set; }

        public string Covering { get; set; }

        public string BreakerSize { get; set; }

        /// <summary>
        /// Null means not yet recorded, which is distinct from false.
        /// </summary>
        public bool? SignsInstalled { get; set; }

        public bool? ManholeInstalled { get; set; }

        public string DesignLoad { get; set; }

        public string EquipmentHousing { get; set; }

        public string CoolingSystemDocument { get; set; }

        public int? ItemCode { get; set; }

        public string SerialNumber { get; set; }

        public string AirConditionerDescription { get; set; }

        public string AirConditionerSize { get; set; }
    }
}
