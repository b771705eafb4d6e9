/*
 * Represents an invalid selection and can be created with or without a message.
 */
using System;

namespace ValdeTra.support.CopyPasteCutDelete
{
    public class SelectionException : Exception
    {
        public SelectionException()
        {
        }

        public SelectionException(string message)
            : base(message)
        {
        }
    }
}
