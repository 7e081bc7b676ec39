/*
 * Team membership with assignment date, plus employeeName and employeeSurname beside the nullable
 * ids.
 */
using System;

namespace WelteLin.ViewModels
{
    public partial class EmployeeTeamDetailsViewModel
    {


        public int? EmployeeId { get; set; }
        public int? TeamId { get; set; }
        public DateTime DateAssigned { get; set; }

        public string employeeName { get; set; }
        public string employeeSurname { get; set; }

    }
}
