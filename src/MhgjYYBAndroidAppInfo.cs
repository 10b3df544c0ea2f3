using UnityEngine;

/// <summary>
/// Settings for this channel. Its SDK takes no keys, so none are set.
/// </summary>
public class MhgjYYBAndroidAppInfo : AppInfoInterface 
{
    public override AppInfo GetAppInfo()
    {
        return new AppInfo();
    }

}
