/*
 * A unit type's id and name.
 */
using System.ComponentModel.DataAnnotations;


namespace WelteLin.ViewModels
{
    public class UnitTypeViewModel
    {
        public int UnitTypeId { get; set; }


        public string UnitName { get; set; }
    }
}
