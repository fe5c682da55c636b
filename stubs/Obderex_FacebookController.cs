// Stand-in for the analytics controller: writes each event to standard output in place of sending it.
using System;
using System.Collections.Generic;
using System.Linq;

public class Obderex_FacebookController
{
    public static Obderex_FacebookController instance = new Obderex_FacebookController();

    public void LogCustomEvent(string eventName, Dictionary<string, object> parameters)
    {
        Console.WriteLine("event " + eventName + (parameters?.Count > 0 ? " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) : ""));
    }
}
