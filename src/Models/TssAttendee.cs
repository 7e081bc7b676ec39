/*
 * Entity for an attendee row linked to a Project through TssId. Its name, company and contact
 * details are all optional but length-limited.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("TSS_Attendee")]
    public partial class TssAttendee
    {
        [Key]
        [Column("Attendee_ID")]
        public int AttendeeId { get; set; }
        /// <summary>
        /// Not nullable, so each attendee must reference an existing Project row.
        /// </summary>
        [Column("TSS_ID")]
        public int TssId { get; set; }
        /// <summary>
        /// Nothing here is Required, so name, company and contact may be null. Each value is capped
        /// at its own length.
        /// </summary>
        [Column("Attendee_Name")]
        [StringLength(60)]
        public string AttendeeName { get; set; }
        [Column("Attendee_company")]
        [StringLength(60)]
        public string AttendeeCompany { get; set; }
        [Column("Attendee_Contact_Details")]
        [StringLength(200)]
        public string AttendeeContactDetails { get; set; }

        /// <summary>
        /// The navigation is named Tss but is typed as Project. InverseProperty pairs it with
        /// Project's TssAttendee collection.
        /// </summary>
        [ForeignKey("TssId")]
        [InverseProperty("TssAttendee")]
        public virtual Project Tss { get; set; }
    }
}
