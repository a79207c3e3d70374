/*
 * Pairs a type string with a name; the constructor sets both.
 */
using System;

namespace ServerControl
{
    public class player
    {
        public string Type;
        public string Name;

        public player(string type, string name)
        {
            Type = type;
            Name = name;
        }
    }
}
