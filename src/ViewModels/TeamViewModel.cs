/*
 * A team's id, name and status, plus the employee id of its site manager.
 */
using System.ComponentModel.DataAnnotations;

namespace WelteLin.ViewModels
{
    public class TeamViewModel
    {
        public int TeamId { get; set; }


        public string TeamName { get; set; }

        public int SiteManagerEmployeeId { get; set; }

        public string TeamStatus { get; set; }
    }
}
