// Stand-in for the analytics service: records each event with its parameters and logs it.
using System;
using System.Collections.Generic;
using System.Linq;

public static class Analytics
{
    public class Event
    {
        public string name;
        public Dictionary<string, string> parameters;
        public bool flag;
    }

    static readonly List<Event> events = new List<Event>();

    /// <summary>Events logged so far, in order. For tests.</summary>
    public static IReadOnlyList<Event> Events { get { return events; } }

    public static void LogEvent(string name, Dictionary<string, string> parameters, bool flag = false)
    {
        var copy = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters);
        events.Add(new Event { name = name, parameters = copy, flag = flag });
        Console.WriteLine("[Analytics] " + name + (copy.Count == 0 ? "" : " {" + string.Join(", ", copy.Select(kv => kv.Key + "=" + kv.Value)) + "}"));
    }

    /// <summary>For tests: forget the events.</summary>
    public static void Reset() { events.Clear(); }
}
