/*
 * Data holder pairing a client's numeric id with its label.
 */
namespace BraneVia
{
    public class Client
    {
        public int ClientId { get; set; }
        public string LibelléClient { get; set; }
    }
}
