// Stand-in for the LocalNotification plugin: not the real package. Nothing is ever scheduled, so there is nothing to cancel.
public static class LocalNotification
{
	public static void CancelAllNotifications()
	{
	}

	public static void CancelNotification(int id)
	{
	}
}
