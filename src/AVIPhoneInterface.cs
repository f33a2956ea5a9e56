/*
 * Reports whether the iOS device is an iPad; it always returns false.
 */
using UnityEngine;

class AVIPhoneInterface
{
    public static bool iOSDeviceIsIpad()
    {
        return false;
    }
}
