/*
 * The display form of a team: the site manager is a string here, where TeamViewModel holds an
 * employee id.
 */
using System.ComponentModel.DataAnnotations;

namespace WelteLin.ViewModels
{
    public class TeamDetailsViewModel
    {
        public int TeamId { get; set; }

        public string TeamName { get; set; }

        public string SiteManagerEmployee { get; set; }


        public string TeamStatus { get; set; }
    }
}
