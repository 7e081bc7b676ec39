/*
 * A site type's id, name and description.
 */
using System.ComponentModel.DataAnnotations;

namespace WelteLin.ViewModels
{
    public class SiteTypeViewModel
    {
        public int SiteTypeId { get; set; }


        public string SiteTypeName { get; set; }


        public string SiteTypeDescription { get; set; }
    }
}
