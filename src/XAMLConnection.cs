/*
 * Raises a static event with no sender; without subscribers nothing happens.
 */
using System;

public static class XAMLConnection
{
    public static event EventHandler showInterstitalEvent;

    public static void ShowInterstital()
    {
        if (showInterstitalEvent != null)
        {
            showInterstitalEvent(null, EventArgs.Empty);
        }
    }
}
