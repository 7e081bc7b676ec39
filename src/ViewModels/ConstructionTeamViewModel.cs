/*
 * Assigns a team to a project on a date; both ids are nullable.
 */
using System;

namespace WelteLin.ViewModels
{
    public class ConstructionTeamViewModel
    {
        public int? TeamId { get; set; }
        public int? ProjectId { get; set; }
        public DateTime DateAssigned { get; set; }
        
    
    }
}
