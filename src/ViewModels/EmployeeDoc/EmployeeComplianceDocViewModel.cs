/*
 * Carries one employee compliance document: its id, the owning employee, its name, description and
 * expiry date, and the text payload.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.ViewModels.EmployeeDoc
{
    public class EmployeeComplianceDocViewModel
    {
        public int EmployeeComplianceDocId { get; set; }

        public int EmployeeId { get; set; }

        public string EmployeeComplianceDocName { get; set; }

        public string EmployeeComplianceDocDescription { get; set; }

        /// <summary>
        /// Not nullable, so an unset expiry arrives as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime EmployeeComplianceDocExpiryDate { get; set; }

        public string EmployeeComplianceDoc1 { get; set; }

    }
}
