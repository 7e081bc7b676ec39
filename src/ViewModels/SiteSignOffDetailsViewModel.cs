/*
 * Has the same fields as SiteSignOffViewModel, plus the project's name, so a listing can show it
 * beside the optional project id.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WelteLin.ViewModels
{
    public class SiteSignOffDetailsViewModel
    {
        public int SiteSignOffId { get; set; }

        public int? ProjectId { get; set; }

        public string Name { get; set; }

        public DateTime DateUploaded { get; set; }

        public string SiteSignOff1 { get; set; }
        public string ProjectName { get; set; }

    }
}
