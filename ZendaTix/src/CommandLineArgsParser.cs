using System;
using System.Linq;

namespace ZendaTix
{
    /// <summary>
    /// The program's arguments. A flag matches a whole argument, whatever its case.
    /// </summary>
    internal class CommandLineArgsParser
    {
        private readonly string[] args;

        public CommandLineArgsParser(string[] args)
        {
            this.args = args;
        }

        public bool Contains(string flag)
        {
            return this.args.Any(arg => string.Equals(arg, flag, StringComparison.OrdinalIgnoreCase));
        }
    }
}
