/*
 * Holds one construction photo's id, its text payload and the optional site progress description
 * it belongs to.
 */
namespace WelteLin.ViewModels.ConstructionDetailsViewModel
{
    public class ConstructionPhotoViewModel
    {
        public int ConstructionPhotoId { get; set; }

        public int? SiteProgressDescriptionId { get; set; }

        public string ConstructionPhoto1 { get; set; }
    }
}
