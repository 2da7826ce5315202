/*
 * WebClient whose requests get a configurable Timeout in milliseconds, 15000 by default;
 * GetWebRequest copies it onto each non-null request the base class creates.
 */
using System;
using System.Net;

namespace BraneVia
{
    public class ExtendedWebClient : WebClient
    {
        public int Timeout { get; set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var w = base.GetWebRequest(address);
            if (w != null)
            {
                w.Timeout = Timeout; 
            }

            return w;
        }

        public ExtendedWebClient()
        {
            Timeout = 15000; // 15 secondes
        }
    }
}
