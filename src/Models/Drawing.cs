/*
 * Entity for a project drawing: name, description, creation date and file, classified by a drawing
 * type. It has no [Table] attribute, so the table name follows EF convention. Both its foreign
 * keys are nullable, so a drawing may have neither a project nor a type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public class Drawing
    {
        [Key]
        [Column("Drawing_ID")]
        public int DrawingId { get; set; }
        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        [Required]
        [Column("Drawing_Description")]
        [StringLength(255)]
        public string DrawingDescription { get; set; }
        /// <summary>
        /// Only the date is stored; any time of day is not kept.
        /// </summary>
        [Column(TypeName = "date")]
        public DateTime CreatedDate { get; set; }
        [Required]
        [Column("Drawing_File")]
        public string DrawingFile { get; set; }
        [Column("Project_ID")]
        public int? ProjectId { get; set; }
        [Column("Drawing_Type_ID")]
        public int? DrawingTypeId { get; set; }

        [ForeignKey("DrawingTypeId")]
        [InverseProperty("Drawing")]
        public virtual DrawingType DrawingType { get; set; }
        [ForeignKey("ProjectId")]
        [InverseProperty("Drawing")]
        public virtual Project Project { get; set; }
    }
}
