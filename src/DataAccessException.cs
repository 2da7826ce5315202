/*
 * Message-only exception aDatabase throws when the server reports an OleDbException.
 */
using System;

namespace BraneVia
{
    public class DataAccessException : Exception
    {
        public DataAccessException(string message)
            : base(message)
        {
        }
    }
}
