using CommandLine;

namespace RalnoVan.Infrastructure.Windows.CommandLine
{
    /// <summary>
    /// Base of a program's switches: each derived [Option] property is filled by Parse.
    /// </summary>
    public class CommandLineOptions
    {
        /// <summary>
        /// True when every switch was known and its value converted.
        /// </summary>
        public bool Parse(string[] args)
        {
            return Parser.Default.ParseArguments(args, this);
        }
    }
}
