/*
 * Review update for a coach star. The explicit JsonProperty names fix the camelCase keys whatever
 * the serializer's naming settings are.
 */
using Newtonsoft.Json;

namespace LanlaLor.DAL.DataServices.Remote.RequestDto
{
    public class SetCoachCommentRequestDto
    {
        [JsonProperty(PropertyName = "coachStarId")]
        public long CoachStarId { get; set; }

        [JsonProperty(PropertyName = "review")]
        public string Review { get; set; }

        [JsonProperty(PropertyName = "messageToCoach")]
        public string MessageToCoach { get; set; }
    }
}
