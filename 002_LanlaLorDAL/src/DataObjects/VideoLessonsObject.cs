/*
 * Wraps the client's intensives as a single list.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class VideoLessonsObject
    {
		public List<ClientIntensivesObject> ClientIntensives { get; set; }
    }
}
