/*
 * Drawing record referencing project and drawing type only through nullable ids, with name,
 * description, creation date and DrawingFile.
 */
using System;

#nullable disable

namespace WelteLin.ViewModels
{
    public partial class DrawingViewModel
    {
        public int DrawingId { get; set; }
        public string Name { get; set; }
        public string DrawingDescription { get; set; }
        public DateTime CreatedDate { get; set; }
        public string DrawingFile { get; set; }
        public int? ProjectId { get; set; }
        public int? DrawingTypeId { get; set; }

    }
}
