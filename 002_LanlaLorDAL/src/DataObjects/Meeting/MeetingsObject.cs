using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects.Meeting
{
	/// <summary>
	/// One page of events with its pagination data.
	/// </summary>
	public class MeetingsObject
	{
		/// <summary>
		/// Список мероприятий.
		/// </summary>
		public List<EventObject> Meetings { get; set; }

		/// <summary>
		/// Информация о листании страниц.
		/// </summary>
		public PaginationObject Pagination { get; set; }
	}
}
