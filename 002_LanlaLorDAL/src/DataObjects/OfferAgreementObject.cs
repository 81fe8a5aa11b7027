/*
 * An agreement with an id, a name and its DocObject list, which starts as null.
 */
using System.Collections.Generic;
using LanlaLor.DAL.DataServices.Remote.Interfaces;

namespace LanlaLor.DAL.DataObjects
{
    public class OfferAgreementObject
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public List<DocObject> Docs { get; set; }
    }
}
