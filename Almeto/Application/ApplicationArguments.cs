using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace Almeto.Application
{
	/// <summary>
	/// un wrapper pour avoir un dictionnaire contenant les arguments
	/// </summary>
	public class ApplicationArguments
	{
		/// <summary>
		/// Filled once by the constructor. A missing name reads back as null, and callers use that
		/// to test whether a switch was given.
		/// </summary>
		StringDictionary Parameters;

        public string this[string Param]
        {
            get { return Parameters[Param]; }
        }
		/// <summary>
		/// remplis le parametres à partir d un liste passé d'arguments
		/// </summary>
		/// <param name="Args"></param>
		public ApplicationArguments(string[] Args)
        {
			Parameters = new StringDictionary();
            Regex Spliter = new Regex(@"^-{1,2}|^/|=|:",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

            // Strips one optional quote from each end of a value.
            Regex Remover = new Regex(@"^['""]?(.*?)['""]?$",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

            string Parameter = null;
            string[] Parts;
            string lowerValue;
            foreach (string tmp in Args)
            {
                // Both names and values are lowercased before parsing, so stored values come back
                // in lower case.
                lowerValue = tmp.ToLower();
                // Look for new parameters (-, / or --) and a
                // possible enclosed value (=,:)
                Parts = Spliter.Split(lowerValue, 3);

                // One part is a bare value, two a name alone, three a name with an inline value.
                switch (Parts.Length)
                {
                    // Found a value (for the last parameter 
                    // found (space separator))
                    case 1:
                        if (Parameter != null)
                        {
                            // The first value given for a name wins, and later duplicates are
                            // dropped.
                            if (!Parameters.ContainsKey(Parameter))
                            {
                                Parts[0] =
                                    Remover.Replace(Parts[0], "$1");
                                Parameters.Add(Parameter, Parts[0]);
                            }
                            Parameter = null;
                        }
                        // else Error: no parameter waiting for a value 
                        // (skipped)
                        break;
                        // Found just a parameter
                    case 2:
                        // The last parameter is still waiting. 
                        // With no value, set it to true.
                        if (Parameter != null)
                        {
                            if (!Parameters.ContainsKey(Parameter))
                                Parameters.Add(Parameter, "true");
                        }
                        Parameter = Parts[1];
                        break;
                    // Parameter with enclosed value
                    case 3:
                        // The last parameter is still waiting. 
                        // With no value, set it to true.
                        if (Parameter != null)
                        {
                            if (!Parameters.ContainsKey(Parameter)) 
                                Parameters.Add(Parameter, "true");
                        }

                        Parameter = Parts[1];

                        // Remove possible enclosing characters (",')
                        if (!Parameters.ContainsKey(Parameter))
                        {
                            Parts[2] = Remover.Replace(Parts[2], "$1");
                            Parameters.Add(Parameter, Parts[2]);
                        }

                        Parameter = null;
                        break;
                }
            }
            // In case a parameter is still waiting
            if (Parameter != null)
            {
                // A trailing switch with no value is stored as "true".
                if (!Parameters.ContainsKey(Parameter)) 
                    Parameters.Add(Parameter, "true");
            }
        }
	}
}
