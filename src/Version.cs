/// <summary>
/// 应用版本
/// </summary>
public class Version
{
    public static string m_Version = Config.APP_VERSION;
}
