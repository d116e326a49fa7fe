using System;
using System.Collections.Generic;

namespace MarketingPlatform.Client.CommandLineParser
{
    /// <summary>
    /// Collects every value given for one switch, in the order of the command line.
    /// </summary>
    public class CommandLineSwitch
    {
        private readonly List<String> _values = new List<String>();

        public IList<String> Values
        {
            get { return _values; }
        }

        /// <summary>
        /// The last value given, or null when the switch was not on the command line.
        /// </summary>
        public String Value
        {
            get { return _values.Count == 0 ? null : _values[_values.Count - 1]; }
        }

        public void AddSwitchValue(String value)
        {
            _values.Add(value);
        }
    }
}
