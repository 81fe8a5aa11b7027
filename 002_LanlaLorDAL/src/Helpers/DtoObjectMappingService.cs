using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace LanlaLor.DAL.Helpers
{
    /// <summary>
    /// Copies a DTO onto the data object of the same shape by property name, nested lists included,
    /// through a JSON round trip. Members no DTO fills keep their defaults.
    /// </summary>
    public static class DtoObjectMappingService
    {
        public static T Map<T>(object source)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
        }

        public static IEnumerable<T> MapList<T>(IEnumerable source)
        {
            return source.Cast<object>().Select(Map<T>).ToList();
        }
    }
}
