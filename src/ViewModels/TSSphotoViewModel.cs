/*
 * A TSS photo's id, an optional project link and a nullable text payload.
 */
using System.ComponentModel.DataAnnotations;

namespace WelteLin.ViewModels
{
    public class TSSphotoViewModel
    {
        public int TssPhotoId { get; set; }

        public int? ProjectId { get; set; }

        public string? TssPhoto1 { get; set; }
    }
}
