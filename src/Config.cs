/// <summary>
/// 游戏配置
/// </summary>
public class Config
{
    /// <summary>
    /// 是否使用本地脚本
    /// </summary>
    public static readonly bool USE_LOCAL_SCRIPT = true;

    /// <summary>
    /// 是否是调试模式
    /// </summary>
    public static readonly bool IS_DEBUG_MODE;

	/// <summary>
	/// 测试版本
	/// </summary>
	public static readonly bool TEST_VERSION;

    /// <summary>
    /// 游戏名称
    /// </summary>
    public static readonly string GAME_NAME = "mhgj2";

    /// <summary>
    /// 游戏版本
    /// </summary>
	public static readonly string APP_VERSION = "1.0.4";

    /// <summary>
    /// 脚本所在路径
    /// </summary>
	public static readonly string SCRIPT_PATH = "";

    /// <summary>
    /// Window是否是调试模式
    /// </summary>
    public static readonly bool DEBUG_WINDOWS;

    /// <summary>
    /// IPhone是否是调试模式
    /// </summary>
    public static readonly bool DEBUG_IPHONE;

    /// <summary>
    /// Android是否是调试模式
    /// </summary>
    public static readonly bool DEBUG_ANDROID;

    /// <summary>
    /// 编辑器是否是调试模式
    /// </summary>
    public static readonly bool DEBUG_EDITOR;

    /// <summary>
    /// 预设路径
    /// </summary>
    public static readonly string PREFAB_DIR = "Prefabs";

    /// <summary>
    /// 打包预制路径
    /// </summary>
    public static readonly string PACK_PREFAB_DIR = "Prefabs";

    /// <summary>
    /// 场景路径
    /// </summary>
    public static readonly string SCENE_DIR = "Scenes";

    /// <summary>
    /// 图集路径
    /// </summary>
    public static readonly string ATLAS_DIR = "Atlas";

    /// <summary>
    /// 角色路径
    /// </summary>
    public static readonly string PLAYER_DIR = "Players";

    /// <summary>
    /// 效果路径
    /// </summary>
    public static readonly string EFFECT_DIR = "Effect";

    /// <summary>
    /// 建筑路径
    /// </summary>
    public static readonly string BUILDING_DIR = "Buildings";

    /// <summary>
    /// 视图输出
    /// </summary>
    public static readonly bool DEBUG_VIEW;
    public static readonly bool NO_LOCALVERSION;
    /// <summary>
    /// 高清
    /// </summary>
    public static readonly bool HD;

    /// <summary>
    /// Debug is honoured only in the editor or a Windows player build; Android and iPhone builds
    /// always get false whatever IS_DEBUG_MODE holds.
    /// </summary>
    public static bool DEBUG_MODE
    {
        get
        {
            // Platform is read on every access, not cached, so the result follows the running
            // build.
            var p = UnityEngine.Application.platform;
            if (!UnityEngine.Application.isEditor && (p != UnityEngine.RuntimePlatform.WindowsPlayer))
                return false;

            return IS_DEBUG_MODE;
        }
    }

    /// <summary>
    /// Kept as a string, so parse it before comparing numerically.
    /// </summary>
    public static readonly string ANDROID_VERSION_CODE = "29";

    /// <summary>
    /// Unlike the other settings this is writable and static, so one change is seen by all callers
    /// for the rest of the run.
    /// </summary>
    public static bool m_DontCheck = false;
}
