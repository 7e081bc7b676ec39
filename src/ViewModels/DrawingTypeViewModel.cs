/*
 * Drawing type lookup: an id and the DrawingType1 label.
 */
#nullable disable

namespace WelteLin.ViewModels
{
    public class DrawingTypeViewModel
    {
        public int DrawingTypeId { get; set; }
        public string DrawingType1 { get; set; }
    }
}
