/*
 * Drives the level-select screen. Show scrolls to the current level and resets the slide-out
 * panels. ShowAwards plays the level-cleared sequence: it reads the selected level from DBMgr,
 * stores its experience reward in addExp and the level-up result in isLvlUp, then ShowType flies
 * the crown icon onto the level's slot. After that, ShowExp flies the experience text to the
 * account bar and hands addExp to AccountLevelTmp. The two side panels toggle between an on-screen
 * x of 0 and a hidden offset, and the time-limited task button is refreshed from Update once Show
 * finds an active day.
 */
using CustomET;
using DG.Tweening;
using Kit;
using SolbeTro;
using Slash.Unity.DataBind.Core.Data;
using Slash.Unity.DataBind.Core.Presentation;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SelectLevelUIMono : UIBoxMono
{
    private bool isShowingPartTarget = false;
    public Transform PartTargets;
    /// <summary>
    /// Hidden local x of the section-target panel. ShowSectionTargets slides it to 0, and OnEnable
    /// and Show snap it back to this value.
    /// </summary>
    private float PartTargetsOffsetX = -299f;
    private bool isShowingAccountSkill = false;
    public RectTransform AccountSkill;
    public Transform AccountSkillDirection;
    private float AccountSkillOffsetX = -487f;
    public ContextHolder contextHolder;
    public SelectLevelUIContext context;
    public List<RectTransform> LevelItems;
    public RectTransform LevelItemsContent;
    public ScrollRect scrollRect;
    public RectTransform viewPort;
    public Image iType;
    /// <summary>
    /// Start pose of the crown icon, reapplied on every ShowType call so repeated runs start from
    /// the same place and size.
    /// </summary>
    private Vector2 iTypeOffsetPos = new Vector2(2f, 32f);
    private Vector3 iTypeOffsetSize = new Vector3(2.4f, 2.4f, 1f);
    public Text iExp;
    public Transform ExpTargetMoveTo;
    public AccountLevelTmp AccountLevelTmp;
    public GameObject mask;
    public ParticleSystem HuangGuanParticle;
    /// <summary>
    /// Indexed by crown type minus one, so type 1 uses the first path and type 3 the last.
    /// </summary>
    private readonly string[] sTypes = new string[] { "Activity/imgcrown03", "Activity/imgcrown02", "Activity/imgcrown01" };
    public Material material1;
    public Material material2;
    public Material material3;
    public GameObject LevelUpParticle;
    public void ShowAwards()
    {
        AccountLevelTmp.gameObject.SetActive(true);
        mask.SetActive(true);
        // addExp must be set before CheckLvlUp and ShowType run, because the level-up check adds
        // it to the stored experience and ShowExp later shows and grants it.
        int id = ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetGameInfo("GameCurSelectLevel"));
        addExp = ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetConfigDic("SelectLevel")[id]["Exp"]);
        CheckLvlUp();
        ShowType();
    }
    void CheckLvlUp()
    {
        int lvl = ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetGameInfo("GameLevel"));
        int exp = ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetGameInfo("GameExpTmp"));
        int tarLevel = 0;
        float precent = 0;
        Singleton<AccountLevelModel>.Instance.GetLevelAndPrecent(exp + addExp, out tarLevel, out precent);
        // isLvlUp is read later in ShowType, when the crown animation finishes. It is true
        // whenever the level computed from GameExpTmp plus this level's addExp differs from the stored GameLevel.
        isLvlUp = (lvl != tarLevel) ? true : false;
    }
    public void ShowType()
    {
        iType.rectTransform.anchoredPosition = iTypeOffsetPos;
        iType.transform.localScale = iTypeOffsetSize;

        int id = ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetGameInfo("GameCurSelectLevel"));
        // Turns the level id into a 0-based slot within its part, and an exact multiple maps to
        // the last slot. For example, with LevelsPerPart of 10, id 13 gives 2 and id 20 gives 9
        // rather than -1.
        int itemIndex = ((id % SelectLevelModel.LevelsPerPart) == 0 ? SelectLevelModel.LevelsPerPart : id % SelectLevelModel.LevelsPerPart) - 1;
        // type must be 1 to 3, because it indexes sTypes as type - 1, so any other value falls
        // outside the array. It also picks which material the crown particle gets.
        int type = ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetPublicInfoDict("AllLevelData")[id]);
        iType.sprite = ImageLoad.Instance.NewSprite(sTypes[type - 1]);
        if (type == 1)
            HuangGuanParticle.transform.Find("Particle System").GetComponent<ParticleSystem>().GetComponent<Renderer>().material = material1;
        else if (type == 2)
            HuangGuanParticle.transform.Find("Particle System").GetComponent<ParticleSystem>().GetComponent<Renderer>().material = material2;
        else if (type == 3)
            HuangGuanParticle.transform.Find("Particle System").GetComponent<ParticleSystem>().GetComponent<Renderer>().material = material3;
          
        // Turning the particle object off and back on re-runs its activation, so the effect starts
        // again on each call.
        HuangGuanParticle.gameObject.SetActive(false);
        HuangGuanParticle.gameObject.SetActive(true);
        iType.transform.DOLocalMove(iType.transform.position, 1f).OnComplete(() =>
        {
        });

        Sequence seq = DOTween.Sequence();
        // Tweening to the icon's own current position moves nothing, so it only holds the sequence
        // for 1.3 seconds while the particle plays. Then the particle is hidden and the icon,
        // which Show hid, appears.
        seq.Append(iType.transform.DOMove(iType.transform.position, 1.3f).OnComplete(() =>
        {
            HuangGuanParticle.gameObject.SetActive(false);
            iType.gameObject.SetActive(true);
        }));
        // After the hold, the icon shrinks to 0.75 and flies to the slot's crown rect in 0.3
        // seconds. On arrival the experience animation starts, the level-up effect plays only when
        // CheckLvlUp found a level change, and the level list is refreshed.
        seq.OnComplete(() =>
        {
            iType.transform.DOScale(0.75f, 0.3f);
            iType.transform.DOMove(LevelItems[itemIndex].GetComponent<LevelItemMono>().typeRect.transform.position, 0.3f).OnComplete(() =>
            {
                iType.gameObject.SetActive(false);
                StartCoroutine(ShowExp());
                if (isLvlUp)
                {
                    LevelUpParticle.gameObject.SetActive(false);
                    LevelUpParticle.gameObject.SetActive(true);
                }
                Singleton<SelectLevelModel>.Instance.UpdateLevelList(SelectLevelModel.MidificationType.ComeFromNormal);
            });
        });
    }
    private IEnumerator ShowExp()
    {
        // The one-second delay lets the crown finish landing before the experience text appears.
        yield return new WaitForSeconds(1f);
        iExp.text = "经验+" + addExp;
        iExp.gameObject.SetActive(true);
        int GameCurSelectLevel = ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetGameInfo("GameCurSelectLevel"));
        // Same slot computation as in ShowType, so the text starts exactly where the crown landed.
        int itemIndex = ((GameCurSelectLevel % SelectLevelModel.LevelsPerPart) == 0 ? SelectLevelModel.LevelsPerPart : GameCurSelectLevel % SelectLevelModel.LevelsPerPart) - 1;
        iExp.transform.position = LevelItems[itemIndex].GetComponent<LevelItemMono>().typeRect.transform.position;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(iExp.transform.DOMove(ExpTargetMoveTo.position, 0.6f).OnComplete(() =>
        {
            iExp.gameObject.SetActive(false);
            // The experience is handed to AccountLevelTmp only after the text reaches its target,
            // so the bar fills as the text arrives.
            AccountLevelTmp.AddExp(addExp);
        }));
    }
    public void GetPartAwards()
    {
        // Parallel lists with one index per award, filled together so the grant loop below can
        // pair ids with counts.
        List<int> itemIds = new List<int>();
        List<string> itemDescs = new List<string>();
        List<int> counts = new List<int>();
        foreach (AwardsContext item in context.CurPart.AwardItems)
        {
            itemIds.Add(item.itemId);
            itemDescs.Add(item.itemDesc);
            counts.Add(item.itemCount);
        }
        MonoSingletonBase<UIControllerMono>.Instance.AwardsMono.Show(itemIds, itemIds, itemDescs, Vector2.zero, Vector2.zero, true, 2f, null, true);
        for (int i = 0; i < itemIds.Count; ++i)
        {
            // Items are granted right away, independent of the awards panel's animation.
            ItemUtil.Add(itemIds[i], counts[i]);
        }
        // The claimed state is saved under the part id and mirrored on the bound part context, so
        // saved data and the screen agree.
        Singleton<DBMgr>.Instance.SavePublicInfo("PartAwardsState", context.CurPart.Id, ((int)PartAwardsState.FinishAndGeted).ToString());
        context.CurPart.awardsState = (int)PartAwardsState.FinishAndGeted;
    }
    /// <summary>
    /// Toggles on isShowingPartTarget, which each slide method sets before starting its 0.8-second
    /// tween.
    /// </summary>
    public void SectionOperation()
    {
        if (isShowingPartTarget)
        {
            HideSectionTargets();
        }
        else
        {
            ShowSectionTargets();
        }
    }
    void ShowSectionTargets()
    {
        isShowingPartTarget = true;
        PartTargets.DOLocalMoveX(0f, 0.8f);
    }
    void HideSectionTargets()
    {
        isShowingPartTarget = false;
        PartTargets.DOLocalMoveX(PartTargetsOffsetX, 0.8f);
    }
    public void AccountSkillOperation()
    {
        if (isShowingAccountSkill)
        {
            HideAccountSkill();
        }
        else
        {
            ShowAccountSkill();
        }
    }
    void ShowAccountSkill()
    {
        isShowingAccountSkill = true;
        AccountSkill.DOLocalMoveX(0f, 0.8f);
        // An x scale of -1 mirrors the direction arrow while the panel is open, and
        // HideAccountSkill sets it back to 1.
        AccountSkillDirection.transform.localScale = new Vector3(-1, 1, 1);
    }
    void HideAccountSkill()
    {
        isShowingAccountSkill = false;
        AccountSkill.DOLocalMoveX(AccountSkillOffsetX, 0.8f);//-487
        AccountSkillDirection.transform.localScale = new Vector3(1, 1, 1);
    }
    void OnEnable()
    {
        // Snaps the panel to its hidden position with no tween, so it is never open when the
        // screen is enabled.
        PartTargets.GetComponent<RectTransform>().anchoredPosition = new Vector2(PartTargetsOffsetX, 0f);
    }
    public override void Show(object o = null)
    {

        // These lookups run on every Show, so the fields used by Update and UpdateTaskInfo point
        // at children of TimeLimitsBtn.
        slider = ExtensionTool.FindChildByName(TimeLimitsBtn, "Slider").GetComponent<Slider>();
        tips = ExtensionTool.FindChildByName(slider.gameObject, "Text").GetComponent<Text>();

        day = TimeLimitsBtn.transform.FindChild("Day").GetComponent<Text>();
        time = TimeLimitsBtn.transform.FindChild("Time").GetComponent<Text>();

        base.Show();
        LevelUpParticle.gameObject.SetActive(false);
        // context must be assigned before the scroll code, UpdateBG and UpdateSuggest, because all
        // of them read its current level or part.
        context = contextHolder.Context as SelectLevelUIContext;
        mask.SetActive(false);
        HuangGuanParticle.gameObject.SetActive(false);
        // CurLevel.Level is 1-based, hence the - 1 when indexing LevelItems.
        float posx = LevelItems[context.CurLevel.Level - 1].GetComponent<RectTransform>().anchoredPosition.x;
        float contentsX = LevelItemsContent.sizeDelta.x;
        // An item within half a viewport of either end pins the scroll to that end. Otherwise the
        // content shifts so the item sits mid-viewport: an 800-wide viewport and a posx of 1200
        // give a content x of -(1200 - 400) = -800.
        if (posx < viewPort.sizeDelta.x / 2)
        {
            scrollRect.horizontalNormalizedPosition = 0;
        }
        else if (posx > (contentsX - viewPort.sizeDelta.x / 2))
        {
            scrollRect.horizontalNormalizedPosition = 1;
        }
        else
        {
            LevelItemsContent.anchoredPosition = new Vector2(-(posx - 0.5f * viewPort.sizeDelta.x), 0);
        }
        iType.gameObject.SetActive(false);
        iExp.gameObject.SetActive(false);
        // Both side panels are snapped closed and their flags cleared, so the toggles start from a
        // known hidden state.
        isShowingPartTarget = false;
        PartTargets.GetComponent<RectTransform>().anchoredPosition = new Vector2(PartTargetsOffsetX, 0f);
        isShowingAccountSkill = false;
        AccountSkill.GetComponent<RectTransform>().anchoredPosition = new Vector2(AccountSkillOffsetX, 0f);
        AccountSkillDirection.transform.localScale = new Vector3(1, 1, 1);
        AccountLevelTmp.gameObject.SetActive(false);
        UpdateBG();
        UpdateSuggest();

        // When GetActiveDay returns 0 there is no active day, and the button and refresh flags are
        // left as they are.
        curTask = MonoSingletonBase<TimeLimitsCheckManager>.Instance.GetActiveDay();
        if (curTask != 0)
        {
            day.text = string.Format("第{0}天", curTask);

            TimeLimitsBtn.SetActive(true);
            // refreshTime keeps the countdown text updating every frame, and refreshUI asks Update
            // to fill in the task progress once.
            refreshTime = true;
            refreshUI = true;

        }
    }
    public RawImage BG;
    public void UpdateBG()
    {
        string[] bgPaths = new string[] { "Texture/bgchuangguanbj01", "Texture/bgmain1" };
        // A CurPart.Id of 1 or 2 selects the background, and any other id falls outside the
        // two-entry array.
        BG.texture = Resources.Load(bgPaths[context.CurPart.Id - 1]) as Texture;
    }
    int addExp;
    bool isLvlUp;
    public RectTransform ToGoBtn;
    public GameObject Suggest;
    public GameObject isDisplayBuyCount;
    #region timeLimits Exchange

    public int curTask = 0;
    public GameObject TimeLimitsBtn;
    public Transform TimeLimitsAward;
    private Slider slider;
    private Text tips;
    private Text day;
    private Text time;

    public bool refreshTime = false;
    public bool refreshUI = false;

    void Update()
    {
        if (refreshTime)
        {
            UpdateTaskTime();
            if (refreshUI)
            {
                // refreshUI is cleared before the refresh, so task info is computed once per
                // request while the time text updates every frame.
                refreshUI = false;
                UpdateTaskInfo(curTask);
            }
        }
    }
    public void UpdateTaskTime()
    {
        time.text = MonoSingletonBase<TimeLimitsCheckManager>.Instance.GetTicks();
    }
    public void UpdateTaskInfo(int taskId)
    {
        Dictionary<int, string> timeLimitsTaskCurState = Singleton<DBMgr>.Instance.GetPublicInfoDict("TimeLimitsTaskCurState");
        Dictionary<int, Dictionary<string, string>> timeLimitsInfo = Singleton<ConfigData>.Instance.TimeLimitsInfo;
        Dictionary<int, Dictionary<string, string>> timeLimitsConfig = Singleton<DBMgr>.Instance.GetConfigDic("TimeLimitsTask");
        int progress = MonoSingletonBase<TimeLimitsTaskMgr>.Instance.CheckTaskCondition(taskId, ExtensionTool.ToInt(timeLimitsConfig[taskId]["TaskId"]));
        int target = ExtensionTool.ToInt(timeLimitsInfo[taskId]["Target"]);
        // Progress is clamped to the target. For example, progress 7 of target 5 shows 5/5 with a
        // full slider, and 3 of 5 gives 0.6 and 3/5.
        if (progress > target)
        {
            progress = target;
        }
        if (slider != null)
        {
            // A target of 0 shows a full slider instead of dividing by zero.
            slider.value = target == 0 ? 1 : (float)progress / target;
        }
        if (tips != null)
        {
            tips.text = progress + "/" + target;

        }
    }
    #endregion

    public void UpdateSuggest()
    {
        // Returns early when Show has not yet set context.
        if (context == null) return;
        // Without a suggestion the go button is centred at (0, 12). With one it shifts left to
        // -272 to make room, and the buy-cost marker follows isDisplayBuyCost.
        if (!context.CurLevel.isUseSuggest)
        {
            ToGoBtn.anchoredPosition = new Vector2(0, 12f);
            Suggest.SetActive(false);
        }
        else
        {
            Suggest.SetActive(true);
            ToGoBtn.anchoredPosition = new Vector2(-272f, 0);
            if (context.CurLevel.isDisplayBuyCost)
            {
                isDisplayBuyCount.SetActive(true);
            }
            else
            {
                isDisplayBuyCount.SetActive(false);
            }
        }
    }
    #region timeLimitsAwards
    public void ShowTaskAward()
    {
        mask.SetActive(true);
        // Starts at a tenth of full size and grows to full size over 0.5 seconds.
        TimeLimitsAward.localScale = Vector3.one * .1f;
        TimeLimitsAward.gameObject.SetActive(true);
        TimeLimitsAward.DOScale(Vector3.one, 0.5f);
        // curTask is a 1-based day number, so the toggle index is curTask - 1.
        MonoSingletonBase<TimeLimitsUIMgr>.Instance.SetToggle(curTask - 1);
        MonoSingletonBase<TimeLimitsUIMgr>.Instance.SetSlider();
    }
    public void HideTaskAward()
    {
        mask.SetActive(false);
        TimeLimitsAward.gameObject.SetActive(false);
    }
    #endregion

}
