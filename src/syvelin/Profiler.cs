/*
 * Keeps open sections on one static stack. Begin pushes a name with a started Stopwatch, and End
 * pops the newest one, so sections must close in the reverse order of opening.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace syvelin
{
    /// <summary>Nested timed sections: End closes the last Begin and, when asked, logs its duration.</summary>
    public static class Profiler
    {
        static readonly Stack<KeyValuePair<string, Stopwatch>> s_sections = new Stack<KeyValuePair<string, Stopwatch>>();

        public static void Begin(string name, bool log)
        {
            if (log) Console.WriteLine("[Profiler] begin " + name);
            s_sections.Push(new KeyValuePair<string, Stopwatch>(name, Stopwatch.StartNew()));
        }

        public static void End(bool log)
        {
            // An End without an open Begin throws here, because Pop finds the stack empty.
            KeyValuePair<string, Stopwatch> section = s_sections.Pop();
            if (log) Console.WriteLine("[Profiler] end " + section.Key + " " + section.Value.ElapsedMilliseconds + " ms");
        }
    }
}
