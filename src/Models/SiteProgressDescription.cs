/*
 * Entity Framework entity for the Site_Progress_description table: a titled progress note with an
 * upload timestamp. It may belong to one project and owns a set of construction photos.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Site_Progress_description")]
    public partial class SiteProgressDescription
    {
        public SiteProgressDescription()
        {
            // The photo collection starts empty, so photos can be added to a new note before it is
            // saved without a null check.
            ConstructionPhoto = new HashSet<ConstructionPhoto>();
        }

        [Key]
        [Column("Site_Progress_Description_ID")]
        public int SiteProgressDescriptionId { get; set; }
        /// <summary>
        /// This is nullable, so a note can exist without a project. It is the foreign key behind
        /// the Project navigation.
        /// </summary>
        [Column("Project_ID")]
        public int? ProjectId { get; set; }
        [Required]
        [StringLength(50)]
        public string Title { get; set; }
        [Required]
        [Column("Progress_Description")]
        [StringLength(255)]
        public string ProgressDescription { get; set; }
        [Column("Date_Uploaded", TypeName = "datetime")]
        public DateTime DateUploaded { get; set; }

        [ForeignKey("ProjectId")]
        [InverseProperty("SiteProgressDescription")]
        public virtual Project Project { get; set; }
        /// <summary>
        /// InverseProperty pairs this collection with ConstructionPhoto's SiteProgressDescription
        /// navigation, so both sides describe one relationship.
        /// </summary>
        [InverseProperty("SiteProgressDescription")]
        public virtual ICollection<ConstructionPhoto> ConstructionPhoto { get; set; }
    }
}
