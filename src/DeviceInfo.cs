using System.Net.NetworkInformation;
using UnityEngine;

/// <summary>
/// The device's details for the login payload, and whether it can afford the touch effects.
/// </summary>
public class DeviceInfo {
	public static string GetDeviceModel(){
		return SystemInfo.deviceModel;
	}

	public static string GetSystemVersion(){
		return SystemInfo.operatingSystem;
	}

	// 内存大小(MB)
	public static string GetValidateMemory(){
		return SystemInfo.systemMemorySize.ToString();
	}

	// The first network card's address that is not empty, as hex pairs joined by ':'.
	public static string GetMAC(){
		foreach( NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces() ){
			byte[] mac = ni.GetPhysicalAddress().GetAddressBytes();
			if( mac.Length == 6 && System.Array.Exists(mac, b => b != 0) ){
				return System.BitConverter.ToString(mac).Replace("-", ":");
			}
		}
		return string.Empty;
	}

	// 高端机: at least 2 cores and 1 GB of memory.
	public static bool IsHighEnd(){
		return SystemInfo.processorCount >= 2 && SystemInfo.systemMemorySize >= 1024;
	}
}
