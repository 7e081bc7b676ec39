/*
 * Entity holding one photo value, optionally linked to a project.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("TSS_photo")]
    public partial class TssPhoto
    {
        [Key]
        [Column("TSS_Photo_ID")]
        public int TssPhotoId { get; set; }
        [Column("Project_ID")]
        public int? ProjectId { get; set; }
        /// <summary>
        /// The 1 suffix avoids a clash with the class name. With neither Required nor StringLength,
        /// the value may be null or of any length.
        /// </summary>
        [Column("TSS_Photo")]
        public string TssPhoto1 { get; set; }

        /// <summary>
        /// Paired with Project's TssPhoto collection.
        /// </summary>
        [ForeignKey("ProjectId")]
        [InverseProperty("TssPhoto")]
        public virtual Project Project { get; set; }
    }
}
