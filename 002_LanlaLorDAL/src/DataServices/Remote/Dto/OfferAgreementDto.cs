/*
 * Holds an agreement's long Id and Name with its documents as a sequence of DocDto.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class OfferAgreementDto
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public IEnumerable<DocDto> Docs { get; set; }
    }
}
