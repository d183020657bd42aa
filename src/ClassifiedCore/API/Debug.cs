/*
 * Prefixes console messages with the local time and a ClassifiedCore tag, and forwards file logs
 * to CustomLogger with the tag passed ahead of the message.
 */
using UnityEngine;

namespace ClassifiedCore.API
{
	public class Debug
	{
		public static void Log(object message)
		{
			UnityEngine.Debug.Log(string.Format("[{0} ClassifiedCore] {1}", System.DateTime.Now.ToString(), message));
		}

		public static void LogInFile(string fileName, string message, string tag) 
		{
			CustomLogger.LogInFile(fileName, tag, message);
		}
	}
}
