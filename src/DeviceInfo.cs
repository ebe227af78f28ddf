/*
 * Static helpers on the device model and screen shape: one returns true only for three exact model
 * names, the other returns height over width times 100, truncated, so 2340 by 1080 gives 216.
 */
using UnityEngine;

public class DeviceInfo
{
	public static string CurrentDeviceModel ()
	{
		return SystemInfo.deviceModel;
	}

	public static bool Flag_ExternScreen ()
	{
		if (CurrentDeviceModel ().CompareTo ("iPhone10,3") == 0 ||
		    CurrentDeviceModel ().CompareTo ("iPhone10,6") == 0 ||
		    CurrentDeviceModel ().CompareTo ("vivo vivo Y85A") == 0) {
			return true;
		} else {
			return false;
		}
	}

	#region CurrentScreenRatio
	public static int CurrentScreenRatio ()
	{
		float f = (Screen.height * 1.0f / Screen.width);
		return (int)(f * 100);
	}
	#endregion
}
