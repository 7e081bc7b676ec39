/*
 * Data for building a client quote for one project: the quote number and the candidate line items,
 * split into program management, design and build groups.
 */
using WelteLin.ViewModels;
using System.Collections.Generic;

namespace WelteLin.ViewModels
{
    public class QuotingCreatingViewModel
    {
        public int projectId { get; set; }
        public int ClientQuoteNumber { get; set; }
        public ICollection<CreatQuoteLineItemViewModel> ProgramManagent { get; set; }
        public ICollection<CreatQuoteLineItemViewModel> DesignPackages { get; set; }
        public ICollection<CreatQuoteLineItemViewModel> BuildPackages { get; set; }
        /// <summary>
        /// Marked nullable, unlike the three grouped lists.
        /// </summary>
        public ICollection<CreatQuoteLineItemViewModel>? packageTypeLineItems { get; set; }
    }
}
