/*
 * Drawing with name, description, date and DrawingFile, its project and drawing type each given
 * twice: as nullable ids and as the strings Project and DrawingType1.
 */
using System;

#nullable disable

namespace WelteLin.ViewModels
{
    public partial class DrawingDetailsViewModel
    {
        public int DrawingId { get; set; }
        public string Name { get; set; }
        public string DrawingDescription { get; set; }
        public DateTime CreatedDate { get; set; }
        public string DrawingFile { get; set; }
        public int? ProjectId { get; set; }
        public string Project { get; set; }
        public int? DrawingTypeId { get; set; }
        public string DrawingType1 { get; set; }
    }
}
