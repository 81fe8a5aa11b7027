/*
 * A city with its numeric Id, a name and a list of schools; Schools starts as null.
 */
using System.Collections.Generic;
using LanlaLor.DAL.DataServices.Remote.Interfaces;

namespace LanlaLor.DAL.DataObjects
{
    public class CityObject
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public List<SchoolObject> Schools { get; set; }
    }
}
