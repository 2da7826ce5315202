/*
 * Holds only a prestation id, with no other data or behavior.
 */
namespace BraneVia
{
    public class Prestation
    {
        public int PrestationId { get; set; }
    }
}
