/*
 * Lookup entity for the Drawing_Type table naming a kind of drawing; each type lists the drawings
 * whose DrawingType navigation points to it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Drawing_Type")]
    public class DrawingType
    {
        public DrawingType()
        {
            Drawing = new HashSet<Drawing>();
        }

        [Key]
        [Column("Drawing_Type_ID")]
        public int DrawingTypeId { get; set; }
        /// <summary>
        /// Optional, unlike most strings here, and at most 50 characters.
        /// </summary>
        [Column("Drawing_Type")]
        [StringLength(50)]
        public string DrawingType1 { get; set; }

        [InverseProperty("DrawingType")]
        public virtual ICollection<Drawing> Drawing { get; set; }
    }
}
