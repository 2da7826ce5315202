/*
 * Holds only a personnel id, with no other data or behavior.
 */
namespace BraneVia
{
    public class Personnel
    {
        public int PersonnelId { get; set; }
    }
}
