/*
 * Uses the base message handler unchanged, adding no callbacks.
 */
using UnityEngine;

public class WDJAndroidPlatformMessage : PlatformMessage 
{
}
