/*
 * One attendee linked to a TSS by id; the name and company are marked nullable, but the contact
 * details are not.
 */
using System.ComponentModel.DataAnnotations;

namespace WelteLin.ViewModels
{
    public class TssAttendeeViewModel
    {
        public int AttendeeId { get; set; }

        public int TssId { get; set; }

        public string? AttendeeName { get; set; }

        public string? AttendeeCompany { get; set; }

        public string AttendeeContactDetails { get; set; }
    }
}
