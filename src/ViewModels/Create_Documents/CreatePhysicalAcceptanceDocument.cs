/*
 * Groups acceptance document entries with snag entries so that both can be sent in one model.
 */
using System.Collections.Generic;

namespace WelteLin.ViewModels.Create_Documents
{
    public class CreatePhysicalAcceptanceDocument
    {
        public ICollection<AcceptanceInfo> AcceptanceInfo { get; set; }
        public ICollection<snagInfo> snagInfo { get; set; }
    }
}
