using System;
using System.IO;
using Runner;

namespace Tests
{
    /// <summary>
    /// Loads a rule from the test's folder the way the runner loads it.
    /// </summary>
    public static class Rules
    {
        public static RuleHost Load(string sRule)
        {
            return new RuleHost(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sRule + "_Rule.dll"));
        }
    }
}
