/*
 * Extracts values from the server's '&'-joined key=value reply text used by aDatabase.
 */
using System;
using System.Linq;

namespace BraneVia
{
    public static class StringExtensions
    {
        public static string AllStringAfter(this string s, string key)
        {
            // Takes the first occurrence of key and returns everything after it; "a&json=[1]" with
            // "&json=" gives pos 7 and "[1]".
            int pos = s.IndexOf(key) + key.Length;

            return s.Substring(pos, s.Length - pos);
        }

        public static string QueryString(this string request, string key)
        {
            if (!request.Contains(String.Format("{0}=", key)))
                return String.Empty;

            // A segment matches only if it starts with key=; "error=x&result=2" with key "result"
            // returns "2".
            var kvp = request.Split("&".ToCharArray()).FirstOrDefault(f => f.StartsWith(key + "="));
            if (kvp == null)
                return String.Empty;

            return kvp.Substring(key.Length + 1, kvp.Length - key.Length - 1);
        }

    }
}
