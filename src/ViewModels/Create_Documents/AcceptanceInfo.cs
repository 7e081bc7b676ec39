/*
 * Input fields for one acceptance document.
 */
using System;

namespace WelteLin.ViewModels.Create_Documents
{
    public class AcceptanceInfo
    {
        public int projectId { get; set; }
        public string acceptanceDocumentName { get; set; }
        public DateTime dateCreated { get; set; }
        public DateTime acceptedDate { get; set; }
        public string notes { get; set; }
        /// <summary>
        /// The internal setter allows assignment only from code in the same assembly.
        /// </summary>
        public string AcceptanceDocumentId { get; internal set; }
    }
}
