/*
 * Forms a category tree: each node holds an optional ParentId and its child categories in
 * SubFiles, which nest to any depth.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class StoreCategoryDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int? ParentId { get; set; }
        public bool IsSelected { get; set; }
        public IEnumerable<StoreCategoryDto> SubFiles { get; set; }
    }
}
