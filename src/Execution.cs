/*
 * Groups, for one intervention and terminal, the start and end times, a position whose latitude
 * and longitude may be null, and the value chosen for each criterion, matched by criterion name.
 */
using System;
using System.Collections.Generic;

namespace BraneVia
{
    public class Execution
    {
        public int InterventionId { get; set; }
        public string Terminal { get; set; }
        public DateTime DébutIntervention { get; set; }
        public DateTime FinIntervention { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public List<CritèreValeurChoisie> CritèreValeurChoisies { get; set; }
    }

    public class CritèreValeurChoisie
    {
        public string NomCritère { get; set; }
        public string ValeurChoisie { get; set; }
    }
}
