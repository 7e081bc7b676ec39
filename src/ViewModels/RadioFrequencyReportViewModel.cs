/*
 * One radio frequency report: its id, name, upload date, text payload and the project it belongs
 * to.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.ComponentModel.DataAnnotations;

namespace WelteLin.ViewModels
{
    public class RadioFrequencyReportViewModel
    {
        public int RadioFrequencyReportId { get; set; }
        public string Name { get; set; }

        public DateTime DateUploaded { get; set; }

        public string RadioFrequencyReport1 { get; set; }

        /// <summary>
        /// Not nullable, so an unset project arrives as 0.
        /// </summary>
        public int ProjectId { get; set; }
    }
}
