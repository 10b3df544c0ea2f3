/*
 * Each test builds GameObjects in code and adds the scene scripts under test. It then drives them
 * with EngineLoop.Frame, RunFrames, RunUntil or LoadScene, or fires UI events through
 * UICamera.Notify, and checks the scripts' public fields, transforms and child objects. Screen
 * size, Input, PlayerPrefs, SystemInfo and some static script fields are shared by the whole
 * process. So tests set what they rely on first, and reset some of what they change. LockScreen is
 * reached by reflection through its name in Assembly-CSharp.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Scene behaviours on objects the host makes, run by the engine's frames.
public class BehaviourTests : EngineTest
{
    [Fact]
    public void FixSizeKeepsTheDesignHeightOnWideScreensAndGrowsItOnNarrowOnes()
    {
        Screen.width = 1136;
        Screen.height = 640;
        GameObject root = new GameObject("UI Root");
        FixSize fix = root.AddComponent<FixSize>();
        EngineLoop.Frame();
        Assert.Equal(640, fix.m_UIRoot.manualHeight);
        Assert.Equal(UIRoot.Scaling.FixedSize, fix.m_UIRoot.scalingStyle);
        // At 960 wide the screen is narrower than 1136/640, so the height grows to keep the width:
        // 640 × 1136 / 960 ≈ 757.3, asserted as 757.
        Screen.width = 960;
        EngineLoop.Frame();
        Assert.Equal(757, fix.m_UIRoot.manualHeight);

        // For FixSize2, a 720 by 1280 portrait screen gives 1137, which matches 640 × 1280 / 720 ≈
        // 1137.8 with the fraction dropped. A wide 1136 by 640 screen keeps 960.
        FixSize2 fix2 = new GameObject("UI Root 2").AddComponent<FixSize2>();
        Screen.width = 720;
        Screen.height = 1280;
        EngineLoop.Frame();
        Assert.Equal(1137, fix2.m_UIRoot.manualHeight);
        Screen.width = 1136;
        Screen.height = 640;
        EngineLoop.Frame();
        Assert.Equal(960, fix2.m_UIRoot.manualHeight);
    }

    [Fact]
    public void CloudsWrapBackOrBounce()
    {
        CloudAnim wrap = new GameObject("cloud").AddComponent<CloudAnim>();
        wrap.m_Speed = 100;
        wrap.transform.localPosition = new Vector3(600, 0, 0);
        // Each frame moves the cloud by m_Speed, so 600 becomes 700. The next frame wraps it to
        // -640 instead of 800.
        EngineLoop.Frame();
        Assert.Equal(700, wrap.transform.localPosition.x);
        EngineLoop.Frame();
        Assert.Equal(-640, wrap.transform.localPosition.x);

        CloudAnim bounce = new GameObject("cloud2").AddComponent<CloudAnim>();
        // Type 1 bounces: from 640, the first frame flips m_Speed to -100 and leaves x at 640, and
        // the next frame moves it to 540.
        bounce.m_Type = 1;
        bounce.m_Speed = 100;
        bounce.transform.localPosition = new Vector3(640, 0, 0);
        EngineLoop.Frame();
        Assert.Equal(640, bounce.transform.localPosition.x);
        Assert.Equal(-100, bounce.m_Speed);
        EngineLoop.Frame();
        Assert.Equal(540, bounce.transform.localPosition.x);
    }

    /// <summary>
    /// Makes n bare GameObjects named frame0, frame1 and so on, for the frame-animation scripts to
    /// switch on and off.
    /// </summary>
    private static GameObject[] Frames(int n)
    {
        GameObject[] frames = new GameObject[n];
        for (int i = 0; i < n; i++) frames[i] = new GameObject("frame" + i);
        return frames;
    }

    [Fact]
    public void EyesPlayTheirFramesOnAClickOrByChanceUpToTheCap()
    {
        // m_AnimAmount is static and is read through the type, so it is reset first: a value left
        // by another test would change whether a play may start.
        EyeAnim.m_AnimAmount = 0;
        EyeAnim eye = new GameObject("eye").AddComponent<EyeAnim>();
        eye.m_Frame = Frames(3);
        EngineLoop.Frame();
        // A click starts playback on the next frame with frame 0 shown. Two more frames move it to
        // frame 1. After five more it has finished (m_CurIdx -1) and the shared count is back to
        // 0.
        UICamera.Notify(eye.gameObject, "OnClick", null);
        EngineLoop.Frame();
        Assert.True(eye.m_Frame[0].activeSelf);
        Assert.False(eye.m_Frame[1].activeSelf);
        EngineLoop.RunFrames(2);
        Assert.True(eye.m_Frame[1].activeSelf);
        EngineLoop.RunFrames(5);
        Assert.Equal(-1, eye.m_CurIdx);
        Assert.Equal(0, EyeAnim.m_AnimAmount);

        // With m_PlayHZ at 0 and m_AnimRatio at 100, a count already at m_MaxAnim blocks a start,
        // while a count of 0 lets one start at frame 0.
        eye.m_PlayHZ = 0;
        eye.m_AnimRatio = 100;
        EyeAnim.m_AnimAmount = EyeAnim.m_MaxAnim;
        EngineLoop.Frame();
        Assert.Equal(-1, eye.m_CurIdx);
        EyeAnim.m_AnimAmount = 0;
        eye.m_AnimRatio = 100;
        System.Threading.Thread.Sleep(5);
        EngineLoop.Frame();
        Assert.Equal(0, eye.m_CurIdx);
    }

    [Fact]
    public void TiltJittersTheObjectWithin10Units()
    {
        GravityAnim g = new GameObject("g").AddComponent<GravityAnim>();
        g.transform.localPosition = new Vector3(5, 5, 0);
        // Acceleration (1, -1) pushes x up and y down. After 50 more frames the object sits 10
        // units from its start of (5, 5) on both axes.
        Input.acceleration = new Vector3(1, -1, 0);
        EngineLoop.Frame();
        Assert.True(g.transform.localPosition.x > 5);
        EngineLoop.RunFrames(50);
        Assert.Equal(new Vector3(15, -5, 0), g.transform.localPosition);
        // Input.acceleration is shared, so it is put back to zero for later tests.
        Input.acceleration = new Vector3();
    }

    [Fact]
    public void TheLoadingAnimationCyclesAndFollowsTheSlider()
    {
        LoadAnim anim = new GameObject("load").AddComponent<LoadAnim>();
        anim.m_Anim = Frames(2);
        anim.m_Slider = new GameObject("slider").AddComponent<UISlider>();
        // With the slider at 0.5 the object's x is 200, and the two frames alternate each frame,
        // starting with frame 1.
        anim.m_Slider.value = 0.5f;
        EngineLoop.Frame();
        Assert.True(anim.m_Anim[1].activeSelf);
        Assert.False(anim.m_Anim[0].activeSelf);
        Assert.Equal(200, anim.transform.localPosition.x);
        EngineLoop.Frame();
        Assert.True(anim.m_Anim[0].activeSelf);
    }

    [Fact]
    public void TheLockTurnsEveryUiCameraOffAndBackOn()
    {
        UICamera cam = new GameObject("cam").AddComponent<UICamera>();
        UIInput.selection = new GameObject("input").AddComponent<UIInput>();
        UIInput.selection.selected = true;
        new GameObject("locker").AddComponent(System.Type.GetType("LockScreen, Assembly-CSharp"));
        // A held key is added so the test can see the lock clear Input.keysHeld.
        Input.keysHeld.Add(KeyCode.Space);
        System.Type.GetType("LockScreen, Assembly-CSharp").GetMethod("EnableLock").Invoke(null, new object[] { true });
        Assert.False(cam.enabled);
        Assert.False(UIInput.selection.selected);
        Assert.Empty(Input.keysHeld);
        // A camera made while the lock is on is switched off on the next frame, and unlocking
        // re-enables both cameras.
        UICamera later = new GameObject("cam2").AddComponent<UICamera>();
        EngineLoop.Frame();
        Assert.False(later.enabled);
        System.Type.GetType("LockScreen, Assembly-CSharp").GetMethod("EnableLock").Invoke(null, new object[] { false });
        Assert.True(cam.enabled && later.enabled);

        // An older locker destroyed after a newer one woke leaves the newer one in charge.
        GameObject older = GameObject.Find("locker");
        new GameObject("newer").AddComponent(System.Type.GetType("LockScreen, Assembly-CSharp"));
        Object.DestroyImmediate(older);
        System.Type.GetType("LockScreen, Assembly-CSharp").GetMethod("EnableLock").Invoke(null, new object[] { true });
        Assert.False(cam.enabled);
        // UIInput.selection is static, so it is cleared for later tests.
        UIInput.selection = null;
    }

    [Fact]
    public void ADragRunsItsDelegatesWithTheDeltaAndSender()
    {
        MyDrag drag = new GameObject("drag").AddComponent<MyDrag>();
        List<string> got = new List<string>();
        // The delegate reads MyDrag.vec2 and MyDrag.current while it runs. The expected "3,4:True"
        // shows both are set from the OnDrag delta and sender during the call, and current is null
        // again afterwards.
        EventDelegate.Add(drag.onDrag, () => got.Add(MyDrag.vec2.x + "," + MyDrag.vec2.y + ":" + (MyDrag.current == drag)));
        UICamera.Notify(drag.gameObject, "OnDrag", new Vector2(3, 4));
        Assert.Equal(new[] { "3,4:True" }, got);
        Assert.Null(MyDrag.current);
    }

    [Fact]
    public void TheViewportFollowsTheCornersSeenByTheSourceCamera()
    {
        Screen.width = 1136;
        Screen.height = 640;
        GameObject main = new GameObject("Main Camera");
        // The tag marks this as the source camera through which UIViewport sees its corners.
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        UIViewport view = new GameObject("viewport").AddComponent<UIViewport>();
        view.topLeft = new GameObject("tl").transform;
        view.topLeft.localPosition = new Vector3(-1, 0.5f, 0);
        view.bottomRight = new GameObject("br").transform;
        view.bottomRight.localPosition = new Vector3(1, -0.5f, 0);
        view.fullSize = 2;
        // The expected rect matches a source view 2 units high on a 1136/640-wide screen. The
        // 1-unit corner height is 0.5 of it, starting at 0.25. The 2-unit width is 2 / (2 × 1136 /
        // 640) = 640/1136. The left edge at -1 lies (1136 − 640) / (2 × 1136) = 248/1136 from the
        // left.
        EngineLoop.Frame();
        Camera cam = view.GetComponent<Camera>();
        Assert.Equal(248f / 1136, cam.rect.x, 4);
        Assert.Equal(0.25f, cam.rect.y, 4);
        Assert.Equal(640f / 1136, cam.rect.width, 4);
        Assert.Equal(0.5f, cam.rect.height, 4);
        Assert.Equal(1f, cam.orthographicSize, 4);
    }

    [Fact]
    public void TouchEffectsFollowPressAndDragOnHighEndDevicesOnly()
    {
        BootLua();
        Application.targetFrameRate = 60;
        SystemInfo.processorCount = 1;
        GameObject clickCamera = new GameObject("ClickCamera");
        new GameObject("handler").AddComponent<GameEventHander>();
        GameObject button = new GameObject("button");
        EngineLoop.Frame();
        UICamera.currentTouch.pos = new Vector2(Screen.width / 2, Screen.height / 2);
        // OnPress with false is the event that makes the click effect here. With one processor,
        // nothing is added under ClickCamera.
        UICamera.Notify(button, "OnPress", false);
        Assert.Equal(0, clickCamera.transform.childCount);

        // With four processors and 2048 MB, the same press at the screen centre places a click
        // effect under ClickCamera at local zero.
        SystemInfo.processorCount = 4;
        SystemInfo.systemMemorySize = 2048;
        UICamera.Notify(button, "OnPress", false);
        GameObject click = GameObject.Find("click");
        Assert.Same(clickCamera.transform, click.transform.parent);
        Assert.Equal(Vector3.zero, click.transform.localPosition);
        // Three drags bring the drag effect's emission rate to 30, and OnPress with true sets it
        // to 0. The click effect goes away on its own within 300 frames, while clickDrag stays.
        for (int i = 0; i < 3; i++) UICamera.Notify(button, "OnDrag", new Vector2(1, 1));
        GameObject drag = GameObject.Find("clickDrag");
        Assert.Equal(30, drag.GetComponent<ParticleSystem>().emissionRate);
        UICamera.Notify(button, "OnPress", true);
        Assert.Equal(0, drag.GetComponent<ParticleSystem>().emissionRate);
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("click") == null, 300));
        Assert.NotNull(GameObject.Find("clickDrag"));
    }

    [Fact]
    public void TheMusicTakesTheSavedVolumeAndReplays()
    {
        // Before GameMusic is set here the volume is 1. After 0.25 is saved, a new BGSoundMgr
        // applies it and replays the sound, which the log line shows.
        new GameObject("UI Root").AddComponent<NcAttachSound>();
        new GameObject("bg").AddComponent<BGSoundMgr>();
        EngineLoop.Frame();
        Assert.Equal(1f, GameObject.Find("UI Root").GetComponent<NcAttachSound>().m_fVolume);

        PlayerPrefs.SetFloat("GameMusic", 0.25f);
        new GameObject("bg2").AddComponent<BGSoundMgr>();
        EngineLoop.Frame();
        Assert.Equal(0.25f, GameObject.Find("UI Root").GetComponent<NcAttachSound>().m_fVolume);
        Assert.True(Logged("NcAttachSound UI Root replay at volume 0.25"));
    }

    [Fact]
    public void ChildTableListsEveryChildDepthFirst()
    {
        GameObject root = new GameObject("root");
        GameObject a = new GameObject("a");
        a.transform.parent = root.transform;
        new GameObject("b").transform.parent = a.transform;
        new GameObject("c").transform.parent = root.transform;
        // GetChildTsData walks the hierarchy depth first: a, then a's child b (path a.b), then c.
        // nameList holds bare names, and tsList holds the transforms in the same order.
        CData data = root.AddComponent<ChildTable>().GetChildTsData();
        Assert.Equal(new[] { "a", "a.b", "c" }, data.fullNameList);
        Assert.Equal(new[] { "a", "b", "c" }, data.nameList);
        Assert.Same(a.transform, data.tsList[0]);
    }

    [Fact]
    public void HelpersCollectKeepAndWatchTheirObjects()
    {
        GCCollect gc = new GameObject("gc").AddComponent<GCCollect>();
        // Collecting every 10 frames gives 3 collections in 30 frames, and DestroyDebug counts one
        // per frame. LoadScene then keeps the DontDestroy object and removes the watched one.
        gc.m_FrameCountPerCollect = 10;
        new GameObject("kept").AddComponent<DontDestroy>();
        DestroyDebug watch = new GameObject("watched").AddComponent<DestroyDebug>();
        EngineLoop.RunFrames(30);
        Assert.Equal(3, gc.m_CollectCnt);
        Assert.Equal(30, watch.m_FrameCount);
        EngineLoop.LoadScene();
        Assert.NotNull(GameObject.Find("kept"));
        Assert.Null(GameObject.Find("watched"));
        Assert.False(Config.DEBUG_MODE);
    }
}
