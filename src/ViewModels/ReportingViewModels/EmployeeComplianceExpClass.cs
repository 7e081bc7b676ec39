/*
 * One row for compliance expiry reporting: the employee's name with a document's name, description
 * and expiry date.
 */
using System;

namespace WelteLin.ViewModels.ReportingViewModels
{
    public class EmployeeComplianceExpClass
    {
        public string employeeName { get; set; }

        public string EmployeeComplianceDocName { get; set; }

        public string EmployeeComplianceDocDescription { get; set; }

        public DateTime EmployeeComplianceDocExpiryDate { get; set; }

    }
}
