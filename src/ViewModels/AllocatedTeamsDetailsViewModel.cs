/*
 * Team summary pairing a team's id and name with its assignment date and status text.
 */
using System;

namespace WelteLin.ViewModels
{
    public partial class AllocatedTeamsDetailsViewModel
    {
        public int TeamId { get; set; }
        public string TeamName { get; set; }
        public DateTime DateAssigned { get; set; }
        public string TeamStatus { get; set; }
      

    }
}
