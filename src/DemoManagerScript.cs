/*
 * Holds two static flags: isDemo is read-only and starts false, while shouldEraseAll can be read
 * and set anywhere.
 */
using UnityEngine;

public class DemoManagerScript
{
    public static bool isDemo
    {
        get { return DemoManagerScript._isDemo; }
    }

    private static bool _isDemo = false;
    private static bool _shouldEraseAll = false;

    public static bool shouldEraseAll
    {
        get { return _shouldEraseAll; }
        set { DemoManagerScript._shouldEraseAll = value; }
    }
}
