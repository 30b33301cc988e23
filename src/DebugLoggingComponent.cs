/*
 * Captures Unity log messages and shows them in a scrolling text area inside a debug menu panel.
 * The log callback only stores the latest message and stack trace. Update then turns them into one
 * formatted line per frame, so if several messages are logged in one frame, only the last is kept.
 * DrawGUI renders the accumulated, size-bounded buffer.
 */
using System.Text;
using UnityEngine;
using System;

public class DebugLoggingComponent : DebugMenuComponent
{
    private int LOG_LIMIT = 100000;
    
	private string output = string.Empty;
	private string stack = string.Empty;

    private string logOutput
    {
        get
        {
            string debugLocation = string.Empty;
            // Uses the second stack-trace line when there is one and falls back to the single line
            // otherwise; an empty trace leaves the location blank.
            string[] splits = stack.Split(new char[] { '\n' });

            if (splits.Length > 1)
            {
                debugLocation = splits[1];
            }
            else if (stack.Length > 0)
            {
                debugLocation = splits[0];
            }

            // Messages are cut to their first 100 characters.
            string outputOneLine = (output.Length > 100) ? output.Substring(0, 100) : output;
            return outputOneLine + '\n' + '\t' + '\t' + debugLocation;
        }
    }

    private StringBuilder logTextBuilder;

    public override void DrawGUI()
    {
        GUILayout.BeginVertical();
        {
            DrawLog();
        }
        GUILayout.EndVertical();
    }

    protected void OnEnable()
    {
        logTextBuilder = new StringBuilder(LOG_LIMIT);
        Application.RegisterLogCallback(HandleLog);
    }

    protected void OnDisable()
    {
        // Passing null unregisters the handler, so a disabled panel stops collecting.
        Application.RegisterLogCallback(null);
    }

    protected void Update()
    {
        if (output.Length > 0 || stack.Length > 0)
        {
            logTextBuilder.AppendLine(logOutput);
            output = string.Empty;
            stack = string.Empty;

            if (logTextBuilder.Length > LOG_LIMIT)
            {
                // Trims the oldest text down to 90% of the limit: with a 100,500-character buffer
                // it removes 100,500 - 90,000 = 10,500 characters.
                logTextBuilder.Remove(0, logTextBuilder.Length - Mathf.RoundToInt(LOG_LIMIT * 0.9f));
            }
        }
    }

    private Vector2 scrollPosition;

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        output = logString;
        stack = stackTrace;
    }

    private void DrawLog()
    {
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        GUILayout.TextArea(logTextBuilder.ToString());
        GUILayout.EndScrollView();
    }
}
