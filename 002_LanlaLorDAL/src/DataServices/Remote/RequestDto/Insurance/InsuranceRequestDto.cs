/*
 * Full insurance application covering child and client names and birth dates, contact details,
 * period, sum and type, plus competition or sports camp event data.
 */
namespace LanlaLor.DAL.DataServices.Remote.RequestDto.Insurance
{
    public class InsuranceRequestDto
    {
        public int ChildId { get; set; }

        public int InsurancePeriod { get; set; }

        public int Sum { get; set; }

        /// <summary>
        /// Dates in this class are strings, so their format is set by the code that fills them, not
        /// by the serializer.
        /// </summary>
        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public int Type { get; set; }
        
        public string ChildLastname { get; set; }
        
        public string ChildFirstname { get; set; }
        
        public string ChildSecondname { get; set; }
        
        public string ChildBirthDate { get; set; }
        
        public string ClientBirthDate { get; set; }

        public string ClientLastName { get; set; }
        
        public string ClientFirstName { get; set; }
        
        public string ClientSecondName { get; set; }
        
        public string Phone { get; set; }
        
        public string Email { get; set; }
        
        public int SchoolType { get; set; }
        
        /// <summary>
        /// Competition and sports camp details are kept as two separate pairs of name and founder
        /// strings.
        /// </summary>
        public string CompetitionEventName { get; set; }
        
        public string CompetitionEventFounder { get; set; }
        
        public string SportsCampEventName { get; set; }
        
        public string SportsCampEventFounder { get; set; }
    }
}
