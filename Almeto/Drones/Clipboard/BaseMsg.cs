/*
 * Base for typed wrappers around a GenericMessage. Subclasses keep the wrapped message in msg_ and
 * call these guards from their validation. Each guard throws a plain Exception with the given text
 * when its check fails.
 */
using System;
using System.Collections;

namespace Almeto.Drones.Clipboard
{
    public class BaseMsg
    {
        protected Almeto.Framework.Public.GenericMessage msg_;
        public BaseMsg()
        {
        }

        protected void MustBeSpecified(string input, string errorMessage)
        {
            if (input == null || input.Length == 0)
            {
                throw new Exception(errorMessage);
            }
        }

        protected void MustContainElements(ICollection collection, string errorMessage)
        {
            if (collection == null || collection.Count <= 0)
            {
                throw new Exception(errorMessage);
            }
        }

        protected void MustEqual(string a, string b, string errorMessage) 
        {
            // The comparison is ordinal and case-sensitive. If exactly one side is null, that
            // counts as a mismatch.
            if ((a == null) ^ (b == null) || !a.Equals(b)) 
            {
                throw new Exception(errorMessage);
            }
        }

    }
}
