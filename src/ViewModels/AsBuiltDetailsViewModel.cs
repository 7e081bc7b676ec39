/*
 * As-built record like AsBuiltViewModel but also holding the whole Project object; ProjectId is
 * nullable, so a record may have no project.
 */
using System;
using WelteLin.Models;

#nullable disable

namespace WelteLin.ViewModels
{
    public partial class AsBuiltDetailsViewModel
    {
        public int AsBuiltId { get; set; }
        public string Name { get; set; }
        public DateTime GeneratedDate { get; set; }
        public string AsBuiltDescription { get; set; }
        public string AsBuiltFile { get; set; }
        public int? ProjectId { get; set; }

        public virtual Project Project { get; set; }
    }
}
