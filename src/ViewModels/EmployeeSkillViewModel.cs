/*
 * Employee-skill link by nullable ids, with the employee and skill objects.
 */
namespace WelteLin.ViewModels
{
    public class EmployeeSkillViewModel
    {
        public int? SkillId { get; set; }
        public int? EmployeeId { get; set; }

        public virtual EmployeeViewModel Employee { get; set; }
        public virtual SkillViewModel Skill { get; set; }
    }
}
