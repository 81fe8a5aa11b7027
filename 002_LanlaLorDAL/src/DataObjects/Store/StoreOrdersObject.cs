/*
 * A list of store orders with a current state code and a flag for showing school names.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects.Store
{
  public  class StoreOrdersObject
    {
		public int CurrentState { get; set; }
		public List<StoreOrderObject> Orders { get; set; }
		public bool ShowSchoolName { get; set; }
	}
}
