/*
 * Effect and UI components are driven through simulated time, and their visible state is asserted
 * afterwards. Time advances only through EngineHost.Frame, Frames and RunSeconds, so each expected
 * scale, position, colour or frame follows from the seconds run. Most tests build their objects
 * inactive, set every field, and only then activate them. That way the components' start-up sees
 * the finished setup. Panels that react to messages are reached through the shared EventDispatcher
 * singleton by event name and payload. The payload decides the case: null, true, an int or a
 * string.
 */
using System;
using System.Collections.Generic;
using Slash.Unity.DataBind.Core.Presentation;
using SolbeTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The UI effects.
/// </summary>
public class UiEffectTests : GameTest
{
    /// <summary>
    /// Every curve here spans one second, so after 0.5 s each one is read at its midpoint.
    /// </summary>
    [Fact]
    public void EffectImageDrivesScaleRotationColourAndFramesFromItsCurves()
    {
        UGUIEffectSystem fx = EffectImage(5, UGUIEffectSystem.LoopTypeEm.Restart);
        fx.scaleToggle = true;
        fx.ScaleXCurve = AnimationCurve.Linear(0, 1, 1, 2);
        fx.ScaleYCurve = AnimationCurve.Linear(0, 1, 1, 3);
        fx.rotToggle = true;
        fx.RotCurve = AnimationCurve.Linear(0, 0, 1, 90);
        fx.colorToggle = true;
        // The gradient runs over ColorTweenDuration 2 rather than one second, so colour moves at
        // half the speed of the other curves.
        fx.ColorGradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(Color.white, 1) } };
        fx.ColorTweenDuration = 2;
        fx.gameObject.SetActive(true);

        EngineHost.Frame();
        Assert.True(fx.IsPlaying);
        // At 0.5 s, scale x is 1 + 0.5 × 1 = 1.5 and scale y is 1 + 0.5 × 2 = 2. Rotation is 0.5 ×
        // 90 = 45. Colour reads the gradient at 0.5 / 2 = 0.25, so red is 0.25.
        EngineHost.RunSeconds(0.5f);

        Assert.Equal(1.5f, fx.transform.localScale.x, 2);
        Assert.Equal(2f, fx.transform.localScale.y, 2);
        Assert.Equal(45f, fx.transform.localEulerAngles.z, 1);
        Assert.Equal(0.25f, fx.color.r, 2);
        // 8 frames a second: a new frame every fourth update, 16 updates so far.
        Assert.Same(fx.SpriteFrames[4], fx.sprite);

        // Started later by Play, an image with no frames to swap is drawn again.
        UGUIEffectSystem still = EffectImage(0, UGUIEffectSystem.LoopTypeEm.Restart);
        // With AutoPlay off the image stays idle when activated, and its frame list is empty.
        still.AutoPlay = false;
        still.sprite = new Sprite();
        still.scaleToggle = true;
        still.gameObject.SetActive(true);
        EngineHost.Frame();
        // Before Play the mesh has no vertices, so nothing is drawn even though a sprite is set.
        Assert.Empty(still.PopulateMesh().vertices);
        still.Play();
        EngineHost.Frame();
        // One frame after Play the mesh is a single quad of four vertices.
        Assert.Equal(4, still.PopulateMesh().vertices.Count);
    }

    [Fact]
    public void EffectFramesPauseBlankAtALoopEndStopWithoutALoopAndChildrenFollowTheParent()
    {
        // Two frames at 8 a second last 0.125 s each, so one pass ends at 0.25 s.
        UGUIEffectSystem loop = EffectImage(2, UGUIEffectSystem.LoopTypeEm.Restart);
        loop.BlankDuration = 0.5f;
        UGUIEffectSystem child = EffectImage(2, UGUIEffectSystem.LoopTypeEm.Restart);
        child.transform.SetParent(loop.transform, false);
        child.gameObject.SetActive(true);
        // The looped image's frames take two passes: 0.25 s of frames, then 0.5 s blank. The
        // LoopTypeEm.None image plays the frames once.
        UGUIEffectSystem once = EffectImage(2, UGUIEffectSystem.LoopTypeEm.None);
        loop.gameObject.SetActive(true);
        once.gameObject.SetActive(true);

        // Frames 0 -> 1 -> end: the loop shows no sprite for BlankDuration, then frame 0 again.
        EngineHost.RunSeconds(0.2f);
        // At 0.2 s both images are on their second frame and neither has reached the end.
        Assert.Same(loop.SpriteFrames[1], loop.sprite);
        Assert.True(once.IsPlaying);
        EngineHost.RunSeconds(0.1f);
        // At 0.3 s the pass has ended. The looped image now shows no sprite, and the one-shot
        // image has stopped on its last frame instead of going back to frame 0.
        Assert.Null(loop.sprite);
        Assert.False(once.IsPlaying);
        Assert.Same(once.SpriteFrames[1], once.sprite);
        EngineHost.RunSeconds(0.5f);
        // At 0.8 s the blank that began at 0.25 s has lasted its 0.5 s, so the loop is back on
        // frame 0.
        Assert.Same(loop.SpriteFrames[0], loop.sprite);

        // Pausing the parent also stops the child effect after one frame.
        loop.Pause();
        EngineHost.Frame();
        Assert.False(child.IsPlaying);
    }

    [Fact]
    public void TweenEffectMovesAndScalesItsObjectsBackAndForth()
    {
        GameObject mover = new GameObject("Arrow");
        GameObject grower = new GameObject("Star");
        UITweenEffect effect = new GameObject("Tweens").AddComponent<UITweenEffect>();
        effect.Infos = new[]
        {
            new UITweenInfo { objs = new[] { mover }, type = AnimationType.Move, startValue = new Vector3(0, 0, 0), endValue = new Vector3(90, 0, 0), duration = 1 },
            new UITweenInfo { objs = new[] { grower }, type = AnimationType.Scale, startValue = Vector3.one, endValue = new Vector3(2, 2, 2), duration = 1 },
        };
        // The local position is moved after the Infos are set, yet the absolute tween still starts
        // from its startValue of 0. With no parent, position equals localPosition.
        mover.transform.localPosition = new Vector3(-50, 0, 0);

        // Halfway through the one-second duration the mover is at 0 + 0.5 × 90 = 45 and the star
        // at 1 + 0.5 × 1 = 1.5.
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(45f, mover.transform.position.x, 0);
        Assert.Equal(1.5f, grower.transform.localScale.x, 2);
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(90f, mover.transform.position.x, 0);
        // At 2 s both objects are back at their start values.
        EngineHost.RunSeconds(1f);
        Assert.Equal(0f, mover.transform.position.x, 0);
        Assert.Equal(1f, grower.transform.localScale.x, 1);
    }

    [Fact]
    public void RelativeTweenMovesByTheOffsetFromWhereTheObjectIs()
    {
        GameObject mover = new GameObject("Arrow");
        mover.transform.localPosition = new Vector3(10, 0, 0);
        UITweenEffect effect = new GameObject("Tweens").AddComponent<UITweenEffect>();
        // No startValue is given; with relative set, endValue is an offset from where the object
        // already is.
        effect.Infos = new[] { new UITweenInfo { objs = new[] { mover }, type = AnimationType.Move, relative = true, endValue = new Vector3(100, 0, 0), duration = 1 } };

        EngineHost.RunSeconds(1f);
        // 10 + 100 = 110 after one duration, and another second brings it back to the starting 10.
        Assert.Equal(110f, mover.transform.position.x, 0);
        EngineHost.RunSeconds(1f);
        Assert.Equal(10f, mover.transform.position.x, 0);
    }

    [Fact]
    public void TalkBubblePopsUpWithALineHidesAfterThreeSecondsAndTalksByItself()
    {
        TalkPanel talk = BuildTalkPanel();
        GameObject node = talk.NodeTran.gameObject;
        // BuildTalkPanel has already run a frame, and the bubble node is still hidden.
        Assert.False(node.activeSelf);

        // A null payload opens the bubble with one of three lines picked by the panel.
        Singleton<EventDispatcher>.Instance.Dispatch("ShowTalkPanel", null);
        Assert.True(node.activeSelf);
        Assert.Contains(talk.ShowText.text, new[] { "一起去冒险吧！", "今天也要加油哦\n冲呀！", "快带我去闯关吧" });
        // After 0.6 s the pop-up has finished: full scale 1 and raised to y 50.
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(1f, talk.NodeTran.localScale.x, 2);
        Assert.Equal(50f, talk.NodeTran.localPosition.y, 1);
        // After 3.1 s in all the bubble is hidden. Its scale and height are reset to 0.5 and 0,
        // ready for the next pop-up.
        EngineHost.RunSeconds(2.5f);
        Assert.False(node.activeSelf);
        Assert.Equal(0.5f, talk.NodeTran.localScale.x, 2);
        Assert.Equal(0f, talk.NodeTran.localPosition.y, 1);

        // Left alone, it talks again within 3 to 8 seconds.
        float shownAt = -1;
        // Step at most 300 frames and record Time.time on the first frame the node is active. If
        // it never shows, shownAt stays -1 and InRange fails.
        for (int i = 0; i < 300 && shownAt < 0; i++)
        {
            EngineHost.Frame();
            shownAt = node.activeSelf ? Time.time : -1;
        }
        // Time.time counts from the start of the test, so the bounds include the 3.1 s already run
        // and not only the wait after hiding.
        Assert.InRange(shownAt, 3f, 11.2f);
    }

    [Fact]
    public void MainTalkClosesTheOpenBubbleAndADisabledPanelIgnoresTalk()
    {
        TalkPanel talk = BuildTalkPanel();
        GameObject node = talk.NodeTran.gameObject;
        Singleton<EventDispatcher>.Instance.Dispatch("ShowTalkPanel", null);
        EngineHost.RunSeconds(0.6f);

        // A true payload closes an open bubble at once, restoring scale 0.5 without waiting for
        // the timeout.
        Singleton<EventDispatcher>.Instance.Dispatch("ShowTalkPanel", true);
        Assert.False(node.activeSelf);
        Assert.Equal(0.5f, talk.NodeTran.localScale.x, 2);
        Singleton<EventDispatcher>.Instance.Dispatch("ShowTalkPanel", null);
        Assert.True(node.activeSelf);

        Singleton<EventDispatcher>.Instance.Dispatch("ShowTalkPanel", true);
        // Once the panel object is inactive, a null payload no longer shows the node.
        talk.gameObject.SetActive(false);
        Singleton<EventDispatcher>.Instance.Dispatch("ShowTalkPanel", null);
        Assert.False(node.activeSelf);
    }

    [Fact]
    public void EffectFlashesOnTheEventForOneSecond()
    {
        ShowEffect show = BuildShowEffect(null);
        Singleton<EventDispatcher>.Instance.Dispatch("ShowEffect", 1);
        Assert.True(show.EffectObj.activeSelf);
        // The effect lasts one second: still on at 0.9 s, off by 1.1 s.
        EngineHost.RunSeconds(0.9f);
        Assert.True(show.EffectObj.activeSelf);
        EngineHost.RunSeconds(0.2f);
        Assert.False(show.EffectObj.activeSelf);
    }

    [Fact]
    public void PartnerEffectFlashesOnlyOnTheItemOfThatPartner()
    {
        ShowEffect show = BuildShowEffect(new PartnerItemContext { Id = 2 });
        // The item's context has Id 2. An int payload of 1 shows nothing, while the string "2"
        // shows the effect.
        Singleton<EventDispatcher>.Instance.Dispatch("ShowPartnerEffect", 1);
        Assert.False(show.EffectObj.activeSelf);
        Singleton<EventDispatcher>.Instance.Dispatch("ShowPartnerEffect", "2");
        Assert.True(show.EffectObj.activeSelf);
        EngineHost.RunSeconds(1.1f);
        Assert.False(show.EffectObj.activeSelf);
    }

    [Fact]
    public void BoundEffectIsCopiedOnceUnderItsBindOnTheEffectLayerAndFollowsTheOwner()
    {
        GameObject prefab = new GameObject("Glow");
        LoadingScene.Child(prefab, "Spark");
        // Both the prefab and the owner start inactive, so ShowBind does its work only when the
        // owner is activated with BindTran and BindObj already set.
        prefab.SetActive(false);
        GameObject owner = new GameObject("Weapon");
        owner.SetActive(false);
        ShowBind bind = owner.AddComponent<ShowBind>();
        bind.BindTran = LoadingScene.Child(owner, "Bind").transform;
        bind.BindTran.gameObject.SetActive(false);
        bind.BindObj = prefab;

        // Activation puts an active copy named Glow under BindTran and also activates the inactive
        // BindTran.
        owner.SetActive(true);
        Transform copy = bind.BindTran.Find("Glow");
        Assert.True(copy.gameObject.activeSelf);
        Assert.True(bind.BindTran.gameObject.activeSelf);
        // The copy and its child Spark are moved to layer 20, while the prefab keeps layer 0.
        Assert.Equal(20, copy.gameObject.layer);
        Assert.Equal(20, copy.Find("Spark").gameObject.layer);
        Assert.Equal(0, prefab.layer);

        owner.SetActive(false);
        Assert.False(copy.gameObject.activeSelf);
        owner.SetActive(true);
        // Re-enabling reuses the first copy instead of adding another, so BindTran has one child.
        Assert.Equal(1, bind.BindTran.childCount);
        Assert.True(copy.gameObject.activeSelf);
    }

    [Fact]
    public void AwardEffectShowsOnlyTheNamedEffectAndSaysHowLongToWait()
    {
        GameObject holder = new GameObject("AwardEffects");
        AwardEffects awards = holder.AddComponent<AwardEffects>();
        awards.AchievementFinishEffect = LoadingScene.Child(holder, "AchievementFinishEffect");
        awards.AchievementFinishEffect.SetActive(false);
        GameObject other = LoadingScene.Child(holder, "LevelUpEffect");

        // A known name returns a 0.5 s wait and activates only that effect.
        Assert.Equal(0.5f, awards.Show("AchievementFinishEffect"));
        Assert.True(awards.AchievementFinishEffect.activeSelf);
        Assert.False(other.activeSelf);
        awards.Disable("AchievementFinishEffect");
        Assert.False(awards.AchievementFinishEffect.activeSelf);

        other.SetActive(true);
        awards.AchievementFinishEffect.SetActive(true);
        // An unknown name returns 0 and hides every effect. That includes LevelUpEffect, which no
        // field here refers to.
        Assert.Equal(0f, awards.Show("Unknown"));
        Assert.False(other.activeSelf);
        Assert.False(awards.AchievementFinishEffect.activeSelf);
    }

    [Fact]
    public void SwimmingBearAnimatesAtTenFramesASecondTimesItsSpeed()
    {
        GameObject bear = new GameObject("Bear1");
        bear.AddComponent<Image>();
        UGUISpriteAnimation anim = bear.AddComponent<UGUISpriteAnimation>();
        anim.SpriteFrames = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
        BearSwim2DAnim swim = bear.AddComponent<BearSwim2DAnim>();
        swim.anim = new List<UGUISpriteAnimation> { anim };

        // The frame rate is 10 a second times the speed: 10 × 0.4 = 4.
        swim.SetSpeed(0.4f);
        Assert.Equal(4f, anim.FPS, 3);
        // In 1.01 s at 4 frames a second there are four advances over three sprites: 0 → 1 → 2 → 0
        // → 1. The extra 0.01 s makes sure the fourth advance lands.
        EngineHost.RunSeconds(1.01f);
        Assert.Equal(1, anim.curFrame);
        Assert.Same(anim.SpriteFrames[1], bear.GetComponent<Image>().sprite);
        swim.SetSpeed(1.2f);
        // 10 × 1.2 = 12.
        Assert.Equal(12f, anim.FPS, 3);
    }

    [Fact]
    public void MissionTipsPausesTheRunShowsTheMissionSlidesInAndATapOnTheMaskResumes()
    {
        GameObject tips = new GameObject("PanelMissionTips");
        // The panel stays inactive until Show, with its children and control attached first.
        tips.SetActive(false);
        GameObject mask = LoadingScene.Child(tips, "Mask");
        Transform panel = LoadingScene.Child(tips, "Panel").transform;
        LoadingScene.Child(tips, "Panel/Text1").AddComponent<Text>();
        Text text2 = LoadingScene.Child(tips, "Panel/Text2").AddComponent<Text>();
        PanelMissionTipsControl control = tips.AddComponent<PanelMissionTipsControl>();
        // The second line is built as "2." followed by the mission name and its need.
        GameUIControl.Instance.info.commonMissionName = "击败怪物";
        GameUIControl.Instance.info.commonMissionNeed = "x10";

        control.Show(true);
        Assert.True(tips.activeSelf);
        Assert.True(GameInfo.Instance.IsPause);
        Assert.Equal("2.击败怪物x10", text2.text);
        // The panel starts 500 above its place and slides down to 0 within 0.4 s.
        Assert.Equal(500f, panel.localPosition.y, 1);
        EngineHost.RunSeconds(0.4f);
        Assert.Equal(0f, panel.localPosition.y, 1);

        // A tap on the mask closes the tips and lifts the pause.
        EventSystem.Click(mask);
        Assert.False(tips.activeSelf);
        Assert.False(GameInfo.Instance.IsPause);
    }

    [Fact]
    public void TimerRunsEachActionOnceASecond()
    {
        int ticks = 0;
        Action tick = () => ticks++;
        // The same delegate is added twice.
        MonoSingletonBase<TimeCountMgr>.Instance.AddAction(tick);
        MonoSingletonBase<TimeCountMgr>.Instance.AddAction(tick);

        // Nothing has run before the first full second.
        EngineHost.RunSeconds(0.9f);
        Assert.Equal(0, ticks);
        EngineHost.RunSeconds(2.2f);
        // After 3.1 s there are three ticks, not six, so the duplicate adds no extra call.
        Assert.Equal(3, ticks);
    }

    /// <summary>
    /// An inactive effect image with its frames at 8 a second (the inspector's curve).
    /// </summary>
    private static UGUIEffectSystem EffectImage(int frames, UGUIEffectSystem.LoopTypeEm loop)
    {
        GameObject go = new GameObject("Effect");
        // While the object is inactive, the component's start-up waits until the test activates
        // it.
        go.SetActive(false);
        UGUIEffectSystem fx = go.AddComponent<UGUIEffectSystem>();
        fx.frameToggle = true;
        fx.FrameCurve = AnimationCurve.Linear(0, 8, 1, 8);
        fx.FrameLoopType = loop;
        fx.SpriteFrames = new List<Sprite>();
        // A frame count of 0 leaves an empty list rather than null.
        for (int i = 0; i < frames; i++)
        {
            fx.SpriteFrames.Add(new Sprite());
        }
        return fx;
    }

    private static TalkPanel BuildTalkPanel()
    {
        // ConfigData is initialised before the panel is activated.
        Singleton<ConfigData>.Instance.Init();
        GameObject go = new GameObject("TalkPanel");
        go.SetActive(false);
        TalkPanel talk = go.AddComponent<TalkPanel>();
        talk.NodeTran = LoadingScene.Child(go, "Node").transform;
        talk.ShowText = LoadingScene.Child(go, "Node/Text").AddComponent<Text>();
        // Activating and running one frame lets the panel finish start-up before any event is
        // dispatched.
        go.SetActive(true);
        EngineHost.Frame();
        return talk;
    }

    private static ShowEffect BuildShowEffect(PartnerItemContext context)
    {
        GameObject go = new GameObject("PartnerItem");
        go.SetActive(false);
        // A ContextHolder is added only for the partner case; the plain effect gets none.
        if (context != null)
        {
            go.AddComponent<ContextHolder>().Context = context;
        }
        ShowEffect show = go.AddComponent<ShowEffect>();
        show.EffectObj = LoadingScene.Child(go, "Effect");
        show.EffectObj.SetActive(false);
        go.SetActive(true);
        return show;
    }
}
