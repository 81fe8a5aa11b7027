/*
 * A coach reduced to an integer Id and a Name, derived from ImageAbstract.
 */
using System.Runtime.CompilerServices;
using LanlaLor.DAL.DataServices.Remote.Interfaces;

namespace LanlaLor.DAL.DataObjects
{
    public class CoachObject : ImageAbstract
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
