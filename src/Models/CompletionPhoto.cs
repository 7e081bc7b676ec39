/*
 * Entity for the Completion_Photo table: a photo stored as a required string with its upload time,
 * optionally linked to a project through the nullable ProjectId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Completion_Photo")]
    public class CompletionPhoto
    {
        [Key]
        [Column("Completion_Photo_ID")]
        public int CompletionPhotoId { get; set; }
        [Column("Project_ID")]
        public int? ProjectId { get; set; }
        [Required]
        [Column("Completion_Photo")]
        public string CompletionPhoto1 { get; set; }
        [Column("Date_Uploaded", TypeName = "datetime")]
        public DateTime DateUploaded { get; set; }

        /// <summary>
        /// Pairs with the CompletionPhoto collection on Project.
        /// </summary>
        [ForeignKey("ProjectId")]
        [InverseProperty("CompletionPhoto")]
        public virtual Project Project { get; set; }
    }
}
