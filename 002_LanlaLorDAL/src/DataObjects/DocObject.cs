/*
 * A document entry typed by DocType, with id, file name, a DisplayNameWithDate string, URL,
 * creation date and an IsLoaded flag.
 */
using System;
using LanlaLor.DAL.Enums;

namespace LanlaLor.DAL.DataObjects
{
    public class DocObject
    {
        public DocType DocType { get; set; }
        public long Id { get; set; }
        public string FileName { get; set; }
        public string DisplayNameWithDate { get; set; }
        public string Url { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsLoaded { get; set; }
    }
}
