/*
 * Entity for the Construction_Photo table: a photo stored as a required string, attached to a site
 * progress description rather than directly to a project.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Construction_Photo")]
    public class ConstructionPhoto
    {
        [Key]
        [Column("Construction_Photo_ID")]
        public int ConstructionPhotoId { get; set; }
        /// <summary>
        /// Nullable, so a photo may exist with no progress description.
        /// </summary>
        [Column("Site_Progress_Description_ID")]
        public int? SiteProgressDescriptionId { get; set; }
        [Required]
        [Column("Construction_Photo")]
        public string ConstructionPhoto1 { get; set; }

        [ForeignKey("SiteProgressDescriptionId")]
        [InverseProperty("ConstructionPhoto")]
        public virtual SiteProgressDescription SiteProgressDescription { get; set; }
    }
}
