/*
 * Assigns an employee to a team on a date.
 */
using System;

namespace WelteLin.ViewModels
{
    public partial class EmployeeTeamViewModel
    {
       public  int? EmployeeId { get; set; }
        public int? TeamId { get; set; }
        public DateTime DateAssigned { get; set; }

    }
}
