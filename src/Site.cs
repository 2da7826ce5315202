/*
 * Holds only a site id, with no other data or behavior.
 */
namespace BraneVia
{
    public class Site
    {
        public int SiteId { get; set; }
    }
}
