/*
 * Empty subclass of PlatformMessage that adds no behaviour.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class MZWAndroidPlatformMessage : PlatformMessage
{
	
}
