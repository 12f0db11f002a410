/*
 * Writes each accepted log entry to the console as one line of time stamp, severity, action and
 * message, with any details on an indented second line, optionally coloured by severity. Add runs
 * the base check first, then writes and then raises the added event, so a failed write means no
 * event. Any exception from writing or raising is caught and turns into a false result instead of
 * propagating. Clear acts on the console window alone.
 */
using System;

namespace TaltaBex
{
    public class RoyalLogStoreConsole : RoyalLogStoreBase
    {
        public bool UseColors { get; set; }





        public RoyalLogStoreConsole(bool useColors = true)
        {
            UseColors = useColors;
        }

        public override bool Add(RoyalLogEntry logEntry)
        {
            // A false from the base check ends the call before anything is written or the event is
            // raised.
            if (!base.Add(logEntry)) { return false; }

            try
            {
                WriteToConsole(logEntry);
                RaiseLogEntryAdded(logEntry);
            }
            catch
            {
                // The event is raised after the write, so an exception while writing skips the
                // event too.
                return false;
            }

            return true;
        }

        public override void Clear()
        {
            // Only the console window is cleared; base.Clear is not called here.
            Console.Clear();
        }













        private void WriteToConsole(RoyalLogEntry logEntry)
        {
            if (UseColors)
            {
                switch (logEntry.Severity)
                {
                    case RoyalLogEntry.Severities.Activity:
                        Console.ForegroundColor = ConsoleColor.Cyan;
                        break;
                    case RoyalLogEntry.Severities.Information:
                        Console.ForegroundColor = ConsoleColor.Blue;
                        break;
                    case RoyalLogEntry.Severities.Warning:
                        Console.ForegroundColor = ConsoleColor.Yellow;
                        break;
                    case RoyalLogEntry.Severities.Error:
                        Console.ForegroundColor = ConsoleColor.Red;
                        break;
                    case RoyalLogEntry.Severities.Debug:
                        Console.ForegroundColor = ConsoleColor.Gray;
                        break;
                    case RoyalLogEntry.Severities.Verbose:
                        Console.ForegroundColor = ConsoleColor.DarkGray;
                        break;
                    // Any other severity keeps whatever colour the console already had.
                    default:
                        break;
                }
            }

            // The trailing " - Details:" is printed only when a details line will follow, and both
            // use the same whitespace check.
            Console.WriteLine("{0} - {1} - {2} - {3}{4}",
                logEntry.TimeStamp.ToString("G"),
                logEntry.Severity.ToString(),
                logEntry.Action,
                logEntry.Message,
                !string.IsNullOrWhiteSpace(logEntry.Details) ? " - Details:" : string.Empty);
            if (!string.IsNullOrWhiteSpace(logEntry.Details))
            {
                Console.WriteLine("  {0}", logEntry.Details);
            }

            if (UseColors)
            {
                // Restores the console's own colours so later output elsewhere is not tinted by
                // this entry's severity.
                Console.ResetColor();
            }
        }
    }
}
