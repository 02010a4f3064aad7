/*
 * Lists three Steam Workshop item sources: public, subscribed and owned.
 */
namespace TorsaNex.Steam.Data
{
    public enum EWorkshopSource
    {
        PUBLIC,
        SUBSCRIBED,
        OWNED
    }
}
