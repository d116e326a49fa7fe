/*
 * Parses command-line tokens into name/value pairs and passes each value to the matching entry of
 * a caller-supplied dictionary. ParseArgumentsIntoSwitches splits each token with ParseArgument,
 * lowercases the name and appends the value only when that key already exists. Unknown names are
 * silently dropped, and bare values go to an empty-name entry only if one exists. A token takes a
 * '/' or '-' prefix, then either a ':' or '=' delimiter or a trailing '+' or '-'.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

namespace MarketingPlatform.Client.CommandLineParser
{
    public static class CommandLineParser
    {
        /// <devdoc>
        ///     Populate a dictionary of CommandLineSwitches with switches parsed from a string array.
        /// </devdoc>
        public static void ParseArgumentsIntoSwitches(string[] cmd, SortedDictionary<String, CommandLineSwitch> switches)
        {
            for (int i = 0; i < cmd.Length; i++)
            {
                string switchName;
                string switchValue;

                ParseArgument(cmd[i], out switchName, out switchValue);

                // Matching is case-insensitive only for lowercase keys: "Out" matches key "out",
                // but a key stored as "Out" never matches.
                string lowerSwitchName = switchName.ToLowerInvariant();
                if (switches.ContainsKey(lowerSwitchName))
                {
                    switches[lowerSwitchName].AddSwitchValue(switchValue);
                }
            }
        }

        internal static void ParseArgument(string argument, out string switchName, out string switchValue)
        {
            // An empty token, or one without a leading '/' or '-', is a bare value with an empty
            // name.
            if (argument.Length == 0 || (argument[0] != '/' && argument[0] != '-'))
            {
                switchName = String.Empty;
                switchValue = argument;
                return;
            }

            if (argument.Length == 1)
            {
                // A lone "/" or "-" leaves no name after the prefix.
                throw new ApplicationException(String.Format(CultureInfo.CurrentCulture, "SwitchIsMissing", argument));
            }

            // remove the leading '-' or '/' and look for a ':' or '=' delimited value
            argument = argument.Substring(1);
            // The first ':' or '=' splits the token, so "/out:a=b" gives name "out" and value
            // "a=b".
            int colon = argument.IndexOfAny(new char[] { ':', '=' });

            if (colon == 0)
            {
                throw new ApplicationException("DelimiterMayNotStartSwitch");
            }

            if (colon != -1)
            {
                switchValue = argument.Substring(colon + 1);
                switchName = argument.Substring(0, colon);
            }
            else
            {
                // check for "+" or "-" at the end
                if (argument.Length > 1)
                {
                    if (argument.EndsWith("+", StringComparison.Ordinal) ||
                        argument.EndsWith("-", StringComparison.Ordinal))
                    {
                        switchName = argument.Substring(0, argument.Length - 1);
                        switchValue = argument.Substring(argument.Length - 1);
                        return;
                    }
                }

                switchName = argument;
                switchValue = String.Empty;
            }
        }
    }
}
