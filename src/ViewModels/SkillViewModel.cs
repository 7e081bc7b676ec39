/*
 * A skill: its id and description.
 */
using System.ComponentModel.DataAnnotations;


namespace WelteLin.ViewModels
{
    public class SkillViewModel
    {

        public int SkillId { get; set; }


        public string SkillDescription { get; set; }


    }
}
