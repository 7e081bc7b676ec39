/*
 * Project status lookup: an id and a name.
 */
#nullable disable

namespace WelteLin.ViewModels
{
    public partial class ProjectStatusViewModel
    {
        public int ProjectStatusId { get; set; }
        public string StatusName { get; set; }
    }
}
