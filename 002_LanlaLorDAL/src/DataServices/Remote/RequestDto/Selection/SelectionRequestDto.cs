/*
 * Bundles one player, a delegate list, a receiver email, an optional file link and extra text.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.RequestDto.Selection
{
    public class SelectionRequestDto
    {
        public PlayerRequestDto PlayerModel { get; set; }
        public List<DelegateRequestDto> DelegateModel { get; set; }
        public string ReceiverEmail { get; set; }

        /// <summary>
        /// Stays false unless a caller sets it explicitly.
        /// </summary>
        public bool WaitingForTheFiles { get; set; } = false;
        
        public string FileLink { get; set; }

        public string Additional { get; set; }
    }
}
