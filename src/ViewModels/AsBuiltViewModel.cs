/*
 * As-built record referencing its project only by the nullable ProjectId, with name, generation
 * date, description and AsBuiltFile.
 */
using System;
using WelteLin.Models;

#nullable disable

namespace WelteLin.ViewModels
{
    public partial class AsBuiltViewModel
    {
        public int AsBuiltId { get; set; }
        public string Name { get; set; }
        public DateTime GeneratedDate { get; set; }
        public string AsBuiltDescription { get; set; }
        public string AsBuiltFile { get; set; }
        public int? ProjectId { get; set; }

       
    }
}
