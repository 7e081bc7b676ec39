/*
 * Site progress entry with title, description and upload date for a project, holding photos as a
 * collection of ConstructionDetailsViewModel.ConstructionPhotoViewModel; the collection stays null
 * unless assigned.
 */
using System;
using System.Collections.Generic;
using WelteLin.Models;

#nullable disable

namespace WelteLin.ViewModels
{
    public partial class SiteProgressDescriptionViewModel
    {
        public int SiteProgressDescriptionId { get; set; }
        public int? ProjectId { get; set; }
        public string Title { get; set; }
        public string ProgressDescription { get; set; }
        public DateTime DateUploaded { get; set; }

        public virtual ICollection<ConstructionDetailsViewModel.ConstructionPhotoViewModel> ConstructionPhoto { get; set; }
    }
}
