/*
 * Insurance policy periods coded 10, 20 and 30, each with Russian display text in a Description
 * attribute.
 */
using System.ComponentModel;

namespace LanlaLor.DAL.Enums
{
    public enum InsurancePeriodEnum
    {
        [Description("Полис на одно соревнование")]
        Once = 10,
        [Description("Годовой полис")]
        Year = 20,
        [Description("Полис на период спортивного лагеря")]
        Camp = 30
    }
}
