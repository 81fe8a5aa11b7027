/*
 * Two document kinds numbered from 1, so default(DocType), 0, matches neither.
 */
namespace LanlaLor.DAL.Enums
{
    public enum DocType
    {
        Offer = 1,
        Policy = 2
    }
}
