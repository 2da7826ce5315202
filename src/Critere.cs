/*
 * Holds one criterion linked to a prestation id, with its values kept as one semicolon-separated
 * string.
 */
using System.Collections.Generic;
using System.Linq;

namespace BraneVia
{
    public class Critere
    {
        public int PrestationId { get; set; }
        public string NomCritère { get; set; }
        public string LibelléCritère { get; set; }
        public string Valeurs { get; set; }
        public List<string> ListeValeurs
        {
            get
            {
                // Null or empty Valeurs gives null; otherwise a leading ';' is added before
                // splitting, so "a;b" yields "", "a", "b".
                if (string.IsNullOrEmpty(Valeurs))
                    return null;
                else
                    return string.Format(";{0}", Valeurs).Split(";".ToCharArray()).ToList();
            }
        }
    }
}
