// Stand-in for the outside library Belnelia.SupplyChain.DotNet.Util, which no package registry
// serves: only the members that the wizard calls.
using System;

namespace Belnelia.SupplyChain.DotNet.Util
{
    public class Utilities
    {
        private Utilities()
        {
        }

        /// <summary>
        /// Parses the text of an enumeration value, ignoring case; text that names no value throws.
        /// </summary>
        public static T StringToEnum<T>(string Value)
        {
            return (T)Enum.Parse(typeof(T), Value, true);
        }
    }
}
