/*
 * Enumerations that choose when a log store saves or starts a new file, counted in minutes or
 * entries, plus time formats.
 */
namespace TaltaBex
{
    public enum LoggingMode
    {
        Never,
        OnExit,
        OnExitOr
    }

    public enum LoggingUnit
    {
        None = -1,

        Minutes,
        LogEntries
    }

    public enum TimeMeasurementFormat
    {
        Hours,
        Minutes,
        Seconds,
        Milliseconds
    }
}
