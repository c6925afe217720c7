/*
 * Tells whether the app was opened from a notification.
 */
public static class LocationManager
{
    public static bool openFromNotification;
}
