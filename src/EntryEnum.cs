/*
 * Four named entry kinds with no explicit values, so they number 0 to 3 in order.
 */
namespace DataAccess
{
    public enum EntryEnum
    {
        Add,
        MainEntry,
        InsertMethod,
        NoEntryType
    }
}
