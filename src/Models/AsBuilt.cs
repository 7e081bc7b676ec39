/*
 * Entity for the As_Built table: a named, described file tied to a project, with the date and time
 * it was generated.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("As_Built")]
    public class AsBuilt
    {
        [Key]
        [Column("As_Built_ID")]
        public int AsBuiltId { get; set; }
        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        /// <summary>
        /// Not nullable, so if it is never set it holds DateTime.MinValue. The datetime column
        /// keeps the time of day as well as the date.
        /// </summary>
        [Column("Generated_Date", TypeName = "datetime")]
        public DateTime GeneratedDate { get; set; }
        [Required]
        [Column("As_Built_Description")]
        [StringLength(255)]
        public string AsBuiltDescription { get; set; }
        [Required]
        [Column("As_Built_File")]
        public string AsBuiltFile { get; set; }
        /// <summary>
        /// Nullable, so an as-built can be stored with no project; Project then stays null.
        /// </summary>
        [Column("Project_ID")]
        public int? ProjectId { get; set; }

        [ForeignKey("ProjectId")]
        [InverseProperty("AsBuilt")]
        public virtual Project Project { get; set; }
    }
}
