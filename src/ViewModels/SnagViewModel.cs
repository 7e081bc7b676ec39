/*
 * One snag with its id and the acceptance document it may belong to; the note is marked nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WelteLin.ViewModels
{
    public class SnagViewModel
    {
        public int SnagId { get; set; }

        public string SnagItem { get; set; }

        public string SnagDescription { get; set; }

        public DateTime DateCreated { get; set; }

        public string? Note { get; set; }

        public int? AcceptanceDocumentId { get; set; }

    }
}
