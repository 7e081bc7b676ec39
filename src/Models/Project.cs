/*
 * Maps one site project row for Entity Framework through data annotations: each scalar property
 * becomes a column, mostly under the name given in its Column attribute, and the navigation
 * properties link the row to a client, a status, a site type and fourteen collections of dependent
 * records. The attributes also carry the validation and schema rules. Required marks strings that
 * must not be null, StringLength caps their length, and TypeName stores every date as the SQL
 * datetime type. The constructor gives each collection an empty set, so related records can be
 * added to a new project before it is saved. The three single references are optional because
 * their key properties are nullable ints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public class Project
    {
        /// <summary>
        /// Sets each of the fourteen collection navigations to an empty HashSet, so a newly created
        /// project has no null collection and callers can call Add on any of them at once. A
        /// project that is given no related rows is simply saved with none.
        /// </summary>
        public Project()
        {
            // A HashSet keeps each element once under the element type's equality, so adding the
            // same document object twice leaves one entry rather than two.
            this.AcceptanceDocument = new HashSet<AcceptanceDocument>();
            this.AcceptanceSchedule = new HashSet<AcceptanceSchedule>();
            this.AsBuilt = new HashSet<AsBuilt>();
            this.ClientQuote = new HashSet<ClientQuote>();
            this.CommissionDocument = new HashSet<CommissionDocument>();
            this.CompletionPhoto = new HashSet<CompletionPhoto>();
            this.ComplianceDocument = new HashSet<ComplianceDocument>();
            this.Drawing = new HashSet<Drawing>();
            this.RadioFrequencyReport = new HashSet<RadioFrequencyReport>();
            this.SiteProgressDescription = new HashSet<SiteProgressDescription>();
            this.SiteSignOff = new HashSet<SiteSignOff>();
            this.SupplierQuote = new HashSet<SupplierQuote>();
            this.TssAttendee = new HashSet<TssAttendee>();
            this.TssPhoto = new HashSet<TssPhoto>();
        }

        /// <summary>
        /// Key makes Project_ID the primary key. As a plain int key with no other setting, EF by
        /// convention treats it as generated by the database, so a new project carries 0 here until
        /// it is saved and then receives its assigned value.
        /// </summary>
        [Key]
        [Column("Project_ID")]
        public int ProjectId { get; set; }
        /// <summary>
        /// The nullable int makes the Client relation optional: null is stored as NULL in
        /// Client_ID. The Client navigation is bound to this property through its ForeignKey
        /// attribute, and ProjectStatusId and SiteTypeId work the same way for their navigations.
        /// </summary>
        [Column("Client_ID")]
        public int? ClientId { get; set; }
        [Column("Project_Status_ID")]
        public int? ProjectStatusId { get; set; }
        [Column("Site_Type_ID")]
        public int? SiteTypeId { get; set; }
        /// <summary>
        /// Required makes validation reject null or empty text and makes the column NOT NULL.
        /// StringLength(50) both sizes the column and fails validation for a 51-character name.
        /// </summary>
        [Required]
        [Column("Project_Name")]
        [StringLength(50)]
        public string ProjectName { get; set; }
        /// <summary>
        /// A non-nullable DateTime maps to a NOT NULL column. An unset value is DateTime.MinValue,
        /// in year 1, but the SQL datetime type only accepts dates from 1753 onwards. DateStarted,
        /// DateUpdated and TssSurveyDate therefore need real dates before the row is written.
        /// </summary>
        [Column("Date_Started", TypeName = "datetime")]
        public DateTime DateStarted { get; set; }
        [Column("Date_Updated", TypeName = "datetime")]
        public DateTime DateUpdated { get; set; }
        [Required]
        [Column("Site_Location")]
        [StringLength(255)]
        public string SiteLocation { get; set; }
        /// <summary>
        /// With no Column attribute, the column takes the property name Region. The same convention
        /// names the Area, Fencing, Covering, Distance and Bends columns.
        /// </summary>
        [Required]
        [StringLength(255)]
        public string Region { get; set; }
        /// <summary>
        /// The only nullable date: unlike the other three, it may be left unset and is then stored
        /// as NULL.
        /// </summary>
        [Column("Construction_start_date", TypeName = "datetime")]
        public DateTime? ConstructionStartDate { get; set; }
        [Column("Site_Address")]
        [StringLength(150)]
        public string SiteAddress { get; set; }
        /// <summary>
        /// Area is a nullable int, so it is NULL when not set rather than 0.
        /// </summary>
        public int? Area { get; set; }
        [Column("Type_of_installation")]
        [StringLength(50)]
        public string TypeOfInstallation { get; set; }
        [Column("Site_contact_person_Name")]
        [StringLength(100)]
        public string SiteContactPersonName { get; set; }
        /// <summary>
        /// The number is stored as text rather than as an integer, so leading zeros and a leading
        /// plus sign are kept. StringLength(13) rejects a 14-character value.
        /// </summary>
        [Column("Site_Contact_Person_Number")]
        [StringLength(13)]
        public string SiteContactPersonNumber { get; set; }
        [Column("Site_Size")]
        [StringLength(50)]
        public string SiteSize { get; set; }
        [Column("Size_of_equipment_housing")]
        [StringLength(50)]
        public string SizeOfEquipmentHousing { get; set; }
        [StringLength(245)]
        public string Fencing { get; set; }
        [StringLength(50)]
        public string Covering { get; set; }
        [Column("Breaker_Size")]
        [StringLength(50)]
        public string BreakerSize { get; set; }
        /// <summary>
        /// A nullable bool has three states, true, false and null, and null is stored as NULL.
        /// ManholeInstalled is handled the same way.
        /// </summary>
        [Column("Signs_installed")]
        public bool? SignsInstalled { get; set; }
        [Column("Manhole_installed")]
        public bool? ManholeInstalled { get; set; }
        [Column("Design_Load")]
        [StringLength(50)]
        public string DesignLoad { get; set; }
        /// <summary>
        /// Neither EquipmentHousing nor CoolingSystemDocument has a StringLength, so validation
        /// sets no length limit on them and their mapped columns are unbounded, unlike the other
        /// strings in this type.
        /// </summary>
        [Column("Equipment_Housing")]
        public string EquipmentHousing { get; set; }
        [Column("Cooling_System_Document")]
        public string CoolingSystemDocument { get; set; }
        /// <summary>
        /// ItemCode is a nullable int, so an unset code is stored as NULL rather than 0.
        /// </summary>
        [Column("Item_Code")]
        public int? ItemCode { get; set; }
        [Column("Serial_Number")]
        [StringLength(40)]
        public string SerialNumber { get; set; }
        [Column("Air_Conditioner_Description")]
        [StringLength(255)]
        public string AirConditionerDescription { get; set; }
        [Column("Air_Conditioner_Size")]
        [StringLength(20)]
        public string AirConditionerSize { get; set; }
        /// <summary>
        /// TssSurveyDate is non-nullable like DateStarted, so a project created before any survey
        /// still needs a datetime-range date here before saving.
        /// </summary>
        [Column("TSS_Survey_Date", TypeName = "datetime")]
        public DateTime TssSurveyDate { get; set; }
        /// <summary>
        /// SiteName is capped at 25 characters, half the length allowed for ProjectName, so text
        /// copied from one to the other can fail validation.
        /// </summary>
        [Required]
        [Column("Site_Name")]
        [StringLength(25)]
        public string SiteName { get; set; }
        /// <summary>
        /// BsNumber is a non-nullable int: an unset value is saved as 0. It needs no Required
        /// attribute because a value type always holds a value.
        /// </summary>
        [Column("BS_Number")]
        public int BsNumber { get; set; }
        [Column("Site_Description")]
        [StringLength(255)]
        public string SiteDescription { get; set; }
        /// <summary>
        /// GPS_Coordinates is free text of at most 25 characters, so the code parses no coordinate
        /// format and checks no range.
        /// </summary>
        [Required]
        [Column("GPS_Coordinates")]
        [StringLength(25)]
        public string GpsCoordinates { get; set; }
        [StringLength(25)]
        public string Distance { get; set; }
        [Column("Time_Driving")]
        [StringLength(25)]
        public string TimeDriving { get; set; }
        /// <summary>
        /// DrawingsAvailable, LlaObtained and BpaObtained are held as required text of at most six
        /// characters rather than as bool. Any short non-empty value passes validation.
        /// </summary>
        [Required]
        [Column("Drawings_available")]
        [StringLength(6)]
        public string DrawingsAvailable { get; set; }
        [Required]
        [Column("LLA_obtained")]
        [StringLength(6)]
        public string LlaObtained { get; set; }
        /// <summary>
        /// From here to RiskIdentified, almost every text property is Required. A project fails
        /// validation, and cannot be written to the NOT NULL columns, while any of them is null, so
        /// whatever creates a Project must fill all of them, not only the name and site fields
        /// above.
        /// </summary>
        [Required]
        [Column("CCA")]
        [StringLength(25)]
        public string Cca { get; set; }
        [Required]
        [Column("EIA")]
        [StringLength(25)]
        public string Eia { get; set; }
        [Required]
        [Column("BPA_obtained")]
        [StringLength(6)]
        public string BpaObtained { get; set; }
        [Required]
        [Column("Landlord_Details")]
        [StringLength(25)]
        public string LandlordDetails { get; set; }
        [Required]
        [Column("Site_Special_Cond")]
        [StringLength(25)]
        public string SiteSpecialCond { get; set; }
        [Required]
        [Column("Container_Type")]
        [StringLength(25)]
        public string ContainerType { get; set; }
        [Required]
        [Column("Container_Size")]
        [StringLength(25)]
        public string ContainerSize { get; set; }
        [Required]
        [Column("Container_Size_type")]
        [StringLength(25)]
        public string ContainerSizeType { get; set; }
        [Required]
        [Column("Container_Special_Cond")]
        [StringLength(25)]
        public string ContainerSpecialCond { get; set; }
        [Required]
        [Column("Container_Paint")]
        [StringLength(25)]
        public string ContainerPaint { get; set; }
        [Required]
        [Column("Load_support")]
        [StringLength(25)]
        public string LoadSupport { get; set; }
        [Required]
        [Column("Brick_Cladding")]
        [StringLength(25)]
        public string BrickCladding { get; set; }
        [Required]
        [Column("Rock_finish")]
        [StringLength(25)]
        public string RockFinish { get; set; }
        [Required]
        [Column("Door_Direction")]
        [StringLength(25)]
        public string DoorDirection { get; set; }
        [Required]
        [Column("Container_notes")]
        [StringLength(25)]
        public string ContainerNotes { get; set; }
        [Required]
        [Column("apron")]
        [StringLength(25)]
        public string Apron { get; set; }
        [Required]
        [Column("CC_site")]
        [StringLength(25)]
        public string CcSite { get; set; }
        [Required]
        [Column("Site_prep_requirements")]
        [StringLength(25)]
        public string SitePrepRequirements { get; set; }
        [Required]
        [Column("Mast_Type")]
        [StringLength(25)]
        public string MastType { get; set; }
        [Required]
        [Column("Mast_height")]
        [StringLength(25)]
        public string MastHeight { get; set; }
        [Required]
        [Column("Navigation_light")]
        [StringLength(25)]
        public string NavigationLight { get; set; }
        [Required]
        [Column("Fall_arreast")]
        [StringLength(25)]
        public string FallArreast { get; set; }
        [Required]
        [Column("Mast_Paint")]
        [StringLength(25)]
        public string MastPaint { get; set; }
        [Required]
        [Column("Environmental_Adaptation")]
        [StringLength(25)]
        public string EnvironmentalAdaptation { get; set; }
        /// <summary>
        /// MastNotes, EarthingNotes, SiteSecurityNotes, SiteAccessNotes and SiteSignageNotes allow
        /// 100 characters, while most other survey fields stop at 25.
        /// </summary>
        [Required]
        [Column("Mast_notes")]
        [StringLength(100)]
        public string MastNotes { get; set; }
        [Required]
        [Column("RF_Cable_Tray")]
        [StringLength(25)]
        public string RfCableTray { get; set; }
        [Required]
        [Column("Cable_Tray_Type")]
        [StringLength(25)]
        public string CableTrayType { get; set; }
        [Required]
        [Column("Cable_Tray_Length")]
        [StringLength(25)]
        public string CableTrayLength { get; set; }
        [Required]
        [StringLength(25)]
        public string Bends { get; set; }
        /// <summary>
        /// The counts and sizes (BendsQty, SupportPoleQty, TrayCoversQty, RfSleeveLength,
        /// CableSize, CableLength, InSiteCableRouteLength and ShackleLength) are non-nullable ints
        /// that default to 0. A saved 0 cannot be told apart from a value never entered.
        /// </summary>
        [Column("Bends_Qty")]
        public int BendsQty { get; set; }
        [Required]
        [Column("Support_Pole")]
        [StringLength(25)]
        public string SupportPole { get; set; }
        [Column("Support_Pole_Qty")]
        public int SupportPoleQty { get; set; }
        [Required]
        [Column("Mounting_Type")]
        [StringLength(25)]
        public string MountingType { get; set; }
        [Required]
        [Column("Tray_Covers")]
        [StringLength(25)]
        public string TrayCovers { get; set; }
        [Column("Tray_Covers_Qty")]
        public int TrayCoversQty { get; set; }
        [Required]
        [Column("Cable_Tray_Painted")]
        [StringLength(25)]
        public string CableTrayPainted { get; set; }
        [Required]
        [Column("RF_sleeves")]
        [StringLength(25)]
        public string RfSleeves { get; set; }
        [Column("RF_sleeve_Length")]
        public int RfSleeveLength { get; set; }
        [Required]
        [Column("RF_sleeve_Size")]
        [StringLength(25)]
        public string RfSleeveSize { get; set; }
        [Required]
        [Column("AC_Supply")]
        [StringLength(25)]
        public string AcSupply { get; set; }
        [Required]
        [Column("Power_Available")]
        [StringLength(25)]
        public string PowerAvailable { get; set; }
        [Required]
        [Column("Power_Required")]
        [StringLength(25)]
        public string PowerRequired { get; set; }
        [Required]
        [Column("Generator_Required")]
        [StringLength(25)]
        public string GeneratorRequired { get; set; }
        /// <summary>
        /// CableSize and CableLength are whole numbers, so any fractional size or length is lost
        /// before it reaches this property.
        /// </summary>
        [Column("Cable_Size")]
        public int CableSize { get; set; }
        [Column("Cable_Length")]
        public int CableLength { get; set; }
        [Required]
        [Column("In_Site_Cable_Route")]
        [StringLength(25)]
        public string InSiteCableRoute { get; set; }
        [Required]
        [Column("In_Site_Cable_Route_Type")]
        [StringLength(25)]
        public string InSiteCableRouteType { get; set; }
        [Column("In_Site_Cable_Route_length")]
        public int InSiteCableRouteLength { get; set; }
        [Required]
        [Column("Consumption_Meter_Required")]
        [StringLength(25)]
        public string ConsumptionMeterRequired { get; set; }
        [Required]
        [Column("Site_Light_Required")]
        [StringLength(25)]
        public string SiteLightRequired { get; set; }
        [Required]
        [Column("Site_Light_Position")]
        [StringLength(25)]
        public string SiteLightPosition { get; set; }
        [Required]
        [Column("Earthing_Installation")]
        [StringLength(25)]
        public string EarthingInstallation { get; set; }
        [Required]
        [Column("Earthing_notes")]
        [StringLength(100)]
        public string EarthingNotes { get; set; }
        [Required]
        [Column("Fence_Details")]
        [StringLength(25)]
        public string FenceDetails { get; set; }
        [Required]
        [Column("Fence_Type")]
        [StringLength(25)]
        public string FenceType { get; set; }
        [Required]
        [Column("Fence_Dimensions")]
        [StringLength(25)]
        public string FenceDimensions { get; set; }
        [Required]
        [Column("Fence_Surface_Finish")]
        [StringLength(25)]
        public string FenceSurfaceFinish { get; set; }
        [Required]
        [Column("Fence_Additional_Extras")]
        [StringLength(25)]
        public string FenceAdditionalExtras { get; set; }
        [Required]
        [Column("Gate_Type")]
        [StringLength(25)]
        public string GateType { get; set; }
        [Required]
        [Column("Gate_opening_direction")]
        [StringLength(25)]
        public string GateOpeningDirection { get; set; }
        [Required]
        [Column("Gate_Dimensions")]
        [StringLength(25)]
        public string GateDimensions { get; set; }
        [Required]
        [Column("Locks_Required")]
        [StringLength(25)]
        public string LocksRequired { get; set; }
        [Required]
        [Column("Lock_Type")]
        [StringLength(25)]
        public string LockType { get; set; }
        /// <summary>
        /// ShackleLength is required by its type even though LockType and LocksRequired are free
        /// text, so a site that needs no lock still stores 0 here.
        /// </summary>
        [Column("Shackle_Length")]
        public int ShackleLength { get; set; }
        [Required]
        [Column("Lock_Chain_Required")]
        [StringLength(25)]
        public string LockChainRequired { get; set; }
        [Required]
        [Column("Site_Security_Notes")]
        [StringLength(100)]
        public string SiteSecurityNotes { get; set; }
        [Required]
        [Column("Clear_Road")]
        [StringLength(25)]
        public string ClearRoad { get; set; }
        [Required]
        [Column("Access_Road")]
        [StringLength(25)]
        public string AccessRoad { get; set; }
        [Required]
        [Column("Road_Suitability")]
        [StringLength(25)]
        public string RoadSuitability { get; set; }
        [Required]
        [Column("Site_Access_Notes")]
        [StringLength(100)]
        public string SiteAccessNotes { get; set; }
        /// <summary>
        /// The three HAZ columns mix digits and capitals in their names, so the Column attribute
        /// keeps the database names exact while the properties use C# casing.
        /// </summary>
        [Required]
        [Column("HAZ_10_ID_Sign")]
        [StringLength(25)]
        public string Haz10IdSign { get; set; }
        [Required]
        [Column("HAZ_29_Blue_EMS")]
        [StringLength(25)]
        public string Haz29BlueEms { get; set; }
        [Required]
        [Column("HAZ_Yellow_EMS")]
        [StringLength(25)]
        public string HazYellowEms { get; set; }
        [Required]
        [Column("Site_Signage_other")]
        [StringLength(25)]
        public string SiteSignageOther { get; set; }
        [Required]
        [Column("Site_Signage_Notes")]
        [StringLength(100)]
        public string SiteSignageNotes { get; set; }
        [Required]
        [Column("Risk_Identified")]
        [StringLength(25)]
        public string RiskIdentified { get; set; }

        /// <summary>
        /// ForeignKey names the scalar property that holds the key, and InverseProperty names the
        /// collection on Client that lists its projects. Together they make the two ends one
        /// relation rather than two. The navigation is virtual so EF can override it for lazy
        /// loading where that is switched on.
        /// </summary>
        [ForeignKey("ClientId")]
        [InverseProperty("Project")]
        public virtual Client Client { get; set; }
        /// <summary>
        /// ProjectStatus follows the same pattern as Client: it is null when ProjectStatusId is
        /// null, and it is paired with the Project collection on ProjectStatus.
        /// </summary>
        [ForeignKey("ProjectStatusId")]
        [InverseProperty("Project")]
        public virtual ProjectStatus ProjectStatus { get; set; }
        [ForeignKey("SiteTypeId")]
        [InverseProperty("Project")]
        public virtual SiteType SiteType { get; set; }
        /// <summary>
        /// Each collection is the other end of a relation whose dependent type has a navigation
        /// named Project. Naming that navigation in InverseProperty stops EF from guessing the
        /// pairing, so renaming the property on the dependent type means changing this string too.
        /// </summary>
        [InverseProperty("Project")]
        public virtual ICollection<AcceptanceDocument> AcceptanceDocument { get; set; }
        [InverseProperty("Project")]
        public virtual ICollection<AcceptanceSchedule> AcceptanceSchedule { get; set; }
        [InverseProperty("Project")]
        public virtual ICollection<AsBuilt> AsBuilt { get; set; }
        [InverseProperty("Project")]
        public virtual ICollection<ClientQuote> ClientQuote { get; set; }
        [InverseProperty("Project")]
        public virtual ICollection<CommissionDocument> CommissionDocument { get; set; }
        [InverseProperty("Project")]
        public virtual ICollection<CompletionPhoto> CompletionPhoto { get; set; }
        [InverseProperty("Project")]
        public virtual ICollection<ComplianceDocument> ComplianceDocument { get; set; }
        [InverseProperty("Project")]
        public virtual ICollection<Drawing> Drawing { get; set; }
        [InverseProperty("Project")]
        public virtual ICollection<RadioFrequencyReport> RadioFrequencyReport { get; set; }
        [InverseProperty("Project")]
        public virtual ICollection<SiteProgressDescription> SiteProgressDescription { get; set; }
        [InverseProperty("Project")]
        public virtual ICollection<SiteSignOff> SiteSignOff { get; set; }
        [InverseProperty("Project")]
        public virtual ICollection<SupplierQuote> SupplierQuote { get; set; }
        /// <summary>
        /// TssAttendee is paired through its navigation named Tss rather than Project, the one
        /// collection here whose inverse has a different name. If that name and this string differ,
        /// EF cannot match the relation.
        /// </summary>
        [InverseProperty("Tss")]
        public virtual ICollection<TssAttendee> TssAttendee { get; set; }
        /// <summary>
        /// TssPhoto returns to the usual Project pairing, like the twelve collections above
        /// TssAttendee.
        /// </summary>
        [InverseProperty("Project")]
        public virtual ICollection<TssPhoto> TssPhoto { get; set; }

        // The project name as it stands in the names of the project's files: what can't stand in a file name becomes _.
        public string NameForFiles() => string.Join("_", ProjectName.Split(System.IO.Path.GetInvalidFileNameChars()));
    }
}

