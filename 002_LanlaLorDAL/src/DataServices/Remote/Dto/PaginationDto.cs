/*
 * Holds the paging data of a list: page and item counts, page number and size, first and last
 * flags, and the numbers of the first and last items on the page.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class PaginationDto
    {
        public int PageCount { get; set; }
        public int TotalItemCount { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public bool HasPreviousPage { get; set; }
        public bool HasNextPage { get; set; }
        public bool IsFirstPage { get; set; }
        public bool IsLastPage { get; set; }
        public int FirstItemOnPage { get; set; }
        public int LastItemOnPage { get; set; }
    }
}
