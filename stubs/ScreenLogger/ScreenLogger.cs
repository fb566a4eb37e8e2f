// Stand-in for the on-screen log plug-in (AClockworkBerry.ScreenLogger). Nothing is drawn: it keeps
// the log lines its flags let through, and Shown gives them while ShowLog is on and it has a width.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AClockworkBerry
{
    public class ScreenLogger
    {
        static ScreenLogger instance;
        readonly List<string> lines = new List<string>();
        public bool ShowLog, LogMessages = true, LogWarnings = true, LogErrors = true;
        public float Width = 0.5f;

        public static ScreenLogger Instance => instance ??= new ScreenLogger();

        ScreenLogger() { Debug.Logged += Keep; }

        void Keep(string message, LogType type)
        {
            if (type == LogType.Log ? LogMessages : type == LogType.Warning ? LogWarnings : LogErrors) lines.Add(message);
        }

        public IEnumerable<string> Shown => ShowLog && Width > 0 ? lines.ToList() : Enumerable.Empty<string>();
    }
}
