/*
 * Input fields for one snag: item, description, creation date and a note, with no id or document
 * link.
 */
using System;

namespace WelteLin.ViewModels.Create_Documents
{
    public class snagInfo
    {
        public string SnagItem { get; set; }
        public string SnagDescription { get; set; }
        public DateTime DateCreated { get; set; }
        public string Note { get; set; }
        
    }
}
