/*
 * Holds a token response. The dotted ".issued" and ".expires" JSON keys map to nullable dates, so
 * an absent key leaves the date null.
 */
using System;
using Newtonsoft.Json;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class AccessTokenDto
    {
        public string Access_token { get; set; }

        public string Token_type { get; set; }

        public string UserName { get; set; }

        [JsonProperty(PropertyName = ".issued")]
        public DateTime? Issued { get; set; }

        [JsonProperty(PropertyName = ".expires")]
        public DateTime? Expires { get; set; }
    }
}
