/*
 * Employee-skill link like EmployeeSkillViewModel, plus EmployeeSkillName as a text field.
 */
namespace WelteLin.ViewModels
{
    public class EmpSkillDetailsViewModel

    {
        public int? SkillId { get; set; }
        public int? EmployeeId { get; set; }
        

        public virtual EmployeeViewModel Employee { get; set; }
        public virtual SkillViewModel Skill { get; set; }

        public string  EmployeeSkillName { get; set; }
    }
}
