// Stand-in for the Reporter log viewer: gathers what is logged and draws its bar as a line of text.
using System;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	private int logCount;
	private int errorCount;
	private int drawnLogCount = -1;
	private int drawnErrorCount = -1;

	void Awake()
	{
		Application.logMessageReceived += CaptureLog;
	}

	void OnDestroy()
	{
		Application.logMessageReceived -= CaptureLog;
	}

	private void CaptureLog(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Error)
		{
			errorCount++;
		}
		else
		{
			logCount++;
		}
	}

	public void OnGUIDraw()
	{
		if (logCount == drawnLogCount && errorCount == drawnErrorCount)
		{
			return;
		}
		drawnLogCount = logCount;
		drawnErrorCount = errorCount;
		Console.WriteLine($"Reporter: {logCount} logs, {errorCount} errors");
	}
}
