using System.Collections.Generic;

/// <summary>
/// Messages queued for the race screen's notification.
/// </summary>
public static class EventNotification
{
	public static Queue<string> messages = new Queue<string>();

	public static void AddMessage(string message)
	{
		messages.Enqueue(message);
	}
}
