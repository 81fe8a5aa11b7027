/*
 * Holds one document entry with no logic: a DocType, a long Id, names, a Url, a creation time and
 * an IsLoaded flag; OfferAgreementDto.Docs and SchoolDto.Docs are sequences of it.
 */
using LanlaLor.DAL.Enums;
using System.ComponentModel.DataAnnotations;
using System;
using System.Web;
using LanlaLor.DAL.Helpers;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class DocDto 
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
