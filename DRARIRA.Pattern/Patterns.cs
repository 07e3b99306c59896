/*
 * Holds parsed pattern files as a list of titled patterns, each a sequence of switch or wait
 * units.
 */
using System;
using System.Collections.Generic;

namespace DRARIRA.Pattern
{
    class Patterns : List<Pattern>
    {
    }

    class Pattern : List<PatternUnit>
    {
        public String Title;
    }

    class PatternUnit
    {
        public String State = "OFF";
        public List<String> Valves = new List<String>();
        /// <summary>
        /// -1 marks a unit that sends commands instead of sleeping.
        /// </summary>
        public int WaitTime = -1;
        public List<String> Weirs = new List<String>();
    }
}
