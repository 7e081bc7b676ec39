/*
 * Holds the fields of one project as a flat set of public read-write auto-properties, with no
 * logic, validation or links between them. Callers fill and read the properties directly in any
 * order, and each property returns only the value last assigned to it. Value-type members that are
 * not nullable fall back to their defaults when unassigned, so zero, false or DateTime.MinValue
 * cannot be told apart from a value that was never set. The nullable members and the strings
 * default to null, so they can show that case.
 */
using System;

namespace WelteLin.ViewModels
{
    /// <summary>
    /// There is no constructor, so a new instance starts with every property at its type default.
    /// </summary>
    public class ProjectViewModel
    {
        // Site Overview
        public int ProjectId { get; set; }
        /// <summary>
        /// The id is nullable and sits beside a separate name string, as with the status and site
        /// type below. Nothing in the class keeps an id and its name in step, so code that changes
        /// one must set the other itself.
        /// </summary>
        public int? ClientId { get; set; }
        public string ClientName { get; set; }
        public int? ProjectStatusId { get; set; }
        public string ProjectStatusName { get; set; }        
        public int? SiteTypeId { get; set; }
        public string SiteTypeName { get; set; }
        public string ProjectName { get; set; }
        /// <summary>
        /// DateStarted and DateUpdated are not nullable, so an instance that never had them
        /// assigned reports DateTime.MinValue rather than null. Check for that value before showing
        /// or comparing these dates.
        /// </summary>
        public DateTime DateStarted { get; set; }
        public DateTime DateUpdated { get; set; }
        public string SiteLocation { get; set; }
        public string Region { get; set; }
        /// <summary>
        /// Unlike the two dates above, this one is nullable, so a missing construction start date
        /// stays null.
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
        /// These are three-state flags: null means no answer was given, while true and false are
        /// explicit answers.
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

        /// <summary>
        /// This date is not nullable, like DateStarted, so an unset survey date reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime TssSurveyDate { get; set; }

        //AD Form
        public string SiteName { get; set; } 
        /// <summary>
        /// This starts at 0 when unassigned; because it is not nullable, 0 also stands for a
        /// missing number.
        /// </summary>
        public int BsNumber { get; set; }
        public string SiteDescription { get; set; } 
        public string GpsCoordinates { get; set; }
        public string Distance { get; set; } 
        public string TimeDriving { get; set; }
        public string DrawingsAvailable { get; set; }
        public string LlaObtained { get; set; }
        public string Cca { get; set; }
        public string Eia { get; set; }
        public string BpaObtained {get; set;} 
        public string LandlordDetails { get; set; } 
        public string SiteSpecialCond { get; set; } 
        public string ContainerType { get; set; } 
        public string ContainerSize { get; set; } 
        public string ContainerSizeType { get; set; } 
        public string ContainerSpecialCond { get; set; } 
        public string ContainerPaint {get; set;} 
        public string LoadSupport { get; set; } 
        public string BrickCladding { get; set; } 
        public string RockFinish {get; set;}
        public string DoorDirection {get; set;}
        public string ContainerNotes {get; set;}
        public string Apron {get; set;}
        public string CcSite {get; set;}
        public string SitePrepRequirements {get; set;}
        public string MastType {get; set;}
        public string MastHeight {get; set;}

        public string NavigationLight {get; set;}
        public string FallArreast {get; set;}
        public string MastPaint {get; set;}
        public string EnvironmentalAdaptation {get; set;}
        public string MastNotes {get; set;}
        public string RfCableTray {get; set;}
        public string CableTrayType {get; set;}
        public string CableTrayLength {get; set;}

        public string Bends {get; set;}
        /// <summary>
        /// Each Qty field is a plain int beside a descriptive string and defaults to 0. An item
        /// described in its string but given no count therefore reads as a quantity of zero.
        /// </summary>
        public int BendsQty  {get; set;}
        public string SupportPole {get; set;}
        public int SupportPoleQty {get; set;}
        public string MountingType {get; set;}
        public string TrayCovers {get; set;}
        public int TrayCoversQty {get; set;}
        public string CableTrayPainted {get; set;}

        public string RfSleeves {get; set;}

        /// <summary>
        /// The lengths and sizes in this group are ints that default to 0, while RfSleeveSize just
        /// below is free text. Comparing the two kinds needs parsing first.
        /// </summary>
        public int RfSleeveLength {get; set;}
        public string RfSleeveSize {get; set;}
        public string AcSupply {get; set;}
        public string PowerAvailable {get; set;}
        public string PowerRequired {get; set;}
        public string GeneratorRequired {get; set;}
        public int CableSize {get; set;}
        public int CableLength {get; set;}
        public string InSiteCableRoute {get; set;}
        public string InSiteCableRouteType {get; set;}
        public int InSiteCableRouteLength {get; set;}
        public string ConsumptionMeterRequired {get; set;}
        public string SiteLightRequired {get; set;}
        public string SiteLightPosition {get; set;}
        public string EarthingInstallation {get; set;}
        public string EarthingNotes   {get; set;}


        
        public string FenceDetails {get; set;}
        public string FenceType  {get; set;}
        public string FenceDimensions {get; set;}
        public string FenceSurfaceFinish {get; set;}
        public string FenceAdditionalExtras {get; set;}
        public string GateType   {get; set;}
        public string GateOpeningDirection {get; set;}
        public string GateDimensions {get; set;}
        public string LocksRequired {get; set;}
        public string LockType {get; set;}
        /// <summary>
        /// This is the only numeric field in the security group, and it reads 0 when not assigned.
        /// </summary>
        public int ShackleLength {get; set;}
        public string LockChainRequired {get; set;}
        public string SiteSecurityNotes {get; set;}
        public string ClearRoad {get; set;}
        public string AccessRoad {get; set;}
        public string RoadSuitability   {get; set;}
        public string SiteAccessNotes {get; set;}



        /// <summary>
        /// The signage fields are free text like most of the form, so any yes/no meaning is up to
        /// the code that fills them.
        /// </summary>
        public string Haz10IdSign {get; set;}
        public string Haz29BlueEms {get; set;}
        public string HazYellowEms {get; set;}
        public string SiteSignageOther {get; set;}
        public string SiteSignageNotes {get; set;}



       
        /// <summary>
        /// This is the last field of the form. Being a string, it is null until assigned, so
        /// readers should handle null.
        /// </summary>
        public string RiskIdentified {get; set;}

    }
}
