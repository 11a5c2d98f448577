/*
 * Holds one Unity log entry's type, message text and stack trace together as a plain record.
 */
using UnityEngine;

public class GameErrorData
{
    public LogType ErrorType;
    public string Condition;
    public string StackTrace;

    public GameErrorData(LogType logType, string condition, string stackTrace)
    {
        ErrorType = logType;
        Condition = condition;
        StackTrace = stackTrace;
    }
}
