/*
 * Package type lookup: an id and a name.
 */
#nullable disable

namespace WelteLin.ViewModels
{
    public partial class PackageTypeViewModel
    {
        public int PackageTypeId { get; set; }
        public string PackageTypeName { get; set; }
    }
}
