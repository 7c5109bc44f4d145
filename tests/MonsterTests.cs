/*
 * Exercises monsters and the boss against a live runner. The helpers build each monster prefab
 * once per name in the shared ItemsPool, spawn and Init an instance, and set up the runner's kill
 * zones, while Enter stands in for the physics callback by sending OnTriggerEnter to a zone. Each
 * test drives a monster through its entry points (FindCollider, AttackCollider, AttackMonster,
 * BeTread, GetItem) and advances time with EngineHost. It then checks the shared GameInfo state
 * for score, coin, mission counts and health. Prefabs are kept by name, so a setup action only
 * shapes a prefab when it is first built.
 */
using System;
using PathologicalGames;
using SolbeTro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Monsters and the boss, built as the road prefabs hold them and met by the runner.
/// </summary>
public class MonsterTests : GameTest
{
    /// <summary>
    /// Builds a bare RoleController and clears isStopRun; tests that need the runner stopped set it
    /// to true afterwards.
    /// </summary>
    private static RoleController Runner()
    {
        RoleController role = new GameObject("Role").AddComponent<RoleController>();
        role.isStopRun = false;
        return role;
    }

    private static SpawnPool ItemsPool()
    {
        // Reuses ItemsPool when PoolManager already has it and creates it otherwise, so every
        // helper registers prefabs in, and spawns from, the same pool.
        return PoolManager.Pools.ContainsKey("ItemsPool") ? PoolManager.Pools["ItemsPool"] : PoolManager.Pools.Create("ItemsPool");
    }

    /// <summary>
    /// A monster prefab: the hit box "BoxCollider" (tagged Item), a body, and a model with
    /// MonsterAnimator whose mesh Animator carries MonsterAniCallBack; spawned from ItemsPool.
    /// </summary>
    private static T Monster<T>(string name, Action<T> setup = null) where T : MonsterObs
    {
        SpawnPool pool = ItemsPool();
        // The prefab is assembled only on the first request for a name. Later calls skip setup and
        // spawn from the stored prefab, which is why the second "Big" spawn keeps FormType.Big
        // without passing a setup.
        if (!pool.prefabs.ContainsKey(name))
        {
            GameObject prefab = new GameObject(name);
            // The template is deactivated before its components are added, so Unity does not run
            // their Awake or OnEnable on the prefab itself; only spawned instances come alive.
            prefab.SetActive(false);
            BoxCollider box = Child(prefab, "BoxCollider").AddComponent<BoxCollider>();
            box.size = new Vector3(2, 1, 1);
            // Box finds this child by the name "BoxCollider", so that name and the Item tag must
            // stay as they are for the zone entries to reach the monster.
            box.gameObject.tag = "Item";
            T mons = prefab.AddComponent<T>();
            mons.monsterBody = Child(prefab, "Body").transform;
            mons.propertyId = 1;
            mons.hurt = 1;
            mons.attackParticle = Child(prefab, "Hit").AddComponent<ParticleSystem>();
            Child(prefab, "Model").AddComponent<MonsterAnimator>();
            // Anim reads the Animator at Model/mesh, so every trigger assertion depends on this
            // path; MonsterAniCallBack is a state behaviour, so EnterState and ExitState on this
            // Animator reach it.
            Child(prefab, "Model/mesh").AddComponent<Animator>().AddBehaviour<MonsterAniCallBack>();
            if (setup != null)
            {
                setup(mons);
            }
            pool.prefabs[name] = prefab.transform;
        }
        // Spawn may hand back a despawned instance instead of a new clone, and Init runs on every
        // spawn, reused or new.
        T monster = pool.Spawn(name).GetComponent<T>();
        monster.Init();
        return monster;
    }

    private static Animator Anim(MonsterObs mons)
    {
        return mons.transform.Find("Model/mesh").GetComponent<Animator>();
    }

    private static Collider Box(Component item)
    {
        return item.transform.Find("BoxCollider").GetComponent<Collider>();
    }

    /// <summary>
    /// The runner's kill zones: MonsterCheck with its NormakKill box and one zone per grade.
    /// </summary>
    private static MonsterCheck KillZones(out MonsterColliderCheck normal, out MonsterColliderCheck perfect)
    {
        // The Normal and Perfect zones both point back to one MonsterCheck, on which AttackMonster
        // is later called. The KillHelper object is left unparented and is reached later through
        // KillHelperCheck.Instance.
        GameObject go = new GameObject("MonsterCheck");
        MonsterCheck check = go.AddComponent<MonsterCheck>();
        Child(go, "NormakKill").AddComponent<BoxCollider>();
        normal = Child(go, "Normal").AddComponent<MonsterColliderCheck>();
        normal.killTypeCheck = KillType.Normal;
        normal.monsterCheck = check;
        perfect = Child(go, "Perfect").AddComponent<MonsterColliderCheck>();
        perfect.killTypeCheck = KillType.Prefect;
        perfect.monsterCheck = check;
        new GameObject("KillHelper").AddComponent<BoxCollider>().gameObject.AddComponent<KillHelperCheck>();
        return check;
    }

    private static void Enter(Component zone, Collider col)
    {
        // SendMessage calls OnTriggerEnter on every component of the zone's object with the given
        // collider, and DontRequireReceiver keeps it silent when nothing handles it.
        zone.gameObject.SendMessage("OnTriggerEnter", col, SendMessageOptions.DontRequireReceiver);
    }

    [Fact]
    public void MonsterIsFoundMovesTowardTheRunnerAndHoldsWhilePaused()
    {
        Runner();
        MoveMonsObs mons = Monster<MoveMonsObs>("Move");
        // A normal-form monster with propertyId 1 starts at 100 health, while the Big form below
        // starts at 200.
        Assert.Equal(100f, mons.MonsHP);
        Assert.True(Anim(mons).GetBool("MoveTrigger"));
        mons.FindCollider();
        // After FindCollider and 6.5 seconds of frames, the monster is expected near x -9,
        // compared to zero decimal places. The pause check then takes its x and expects it
        // unchanged to three places two seconds later.
        EngineHost.RunSeconds(6.5f);
        Assert.Equal(-9f, mons.transform.localPosition.x, 0);
        GameInfo.Instance.IsPause = true;
        float x = mons.transform.localPosition.x;
        EngineHost.RunSeconds(2f);
        Assert.Equal(x, mons.transform.localPosition.x, 3);

        // A big monster takes its health from the level's Monster2.
        StandMonsObs big = Monster<StandMonsObs>("Big", m => m.formType = FormType.Big);
        Assert.Equal(200f, big.MonsHP);
    }

    [Fact]
    public void MonsterAttacksHoldingItsRunUntilTheAttackStateEndsUnlessTheKillHelperSweeps()
    {
        Runner();
        KillZones(out _, out _);
        FlyMonsterObs mons = Monster<FlyMonsterObs>("Fly");
        mons.FindCollider();
        mons.AttackCollider();
        Animator anim = Anim(mons);
        Assert.True(anim.GetBool("AttackTrigger"));
        Assert.True(mons.attackParticle.isPlaying);
        Assert.NotNull(ItemEffect.Instance.transform.Find("WanMeiTiShi"));

        // EnterState and ExitState reach MonsterAniCallBack, which sets and clears isAttacking.
        // While it is set the monster's x holds, and once it is cleared the monster moves left
        // more than one unit within a second.
        anim.EnterState("Attack");
        Assert.True(mons.isAttacking);
        float x = mons.transform.localPosition.x;
        EngineHost.RunSeconds(1f);
        Assert.Equal(x, mons.transform.localPosition.x, 3);
        anim.ExitState("Attack");
        Assert.False(mons.isAttacking);
        EngineHost.RunSeconds(1f);
        Assert.True(mons.transform.localPosition.x < x - 1);

        // The trigger is reset first so the last assertion sees only what the second
        // AttackCollider does: with the kill helper active, no attack is triggered.
        anim.ResetTrigger("AttackTrigger");
        KillHelperCheck.Instance.KillHelperState = true;
        mons.AttackCollider();
        Assert.False(anim.GetBool("AttackTrigger"));
    }

    [Fact]
    public void KillsAreGradedByZoneNormalScoresFromTheTableAndPerfectBuildsAStreak()
    {
        Runner();
        GameUIControl ui = new GameObject("GameUI").AddComponent<GameUIControl>();
        ui.perfectText = new GameObject("Perfect").AddComponent<Text>();
        MonsterCheck check = KillZones(out MonsterColliderCheck normal, out MonsterColliderCheck perfect);
        MoveMonsObs first = Monster<MoveMonsObs>("Move");
        MoveMonsObs second = Monster<MoveMonsObs>("Move");
        MoveMonsObs third = Monster<MoveMonsObs>("Move");

        // Entering the Perfect zone grades the monster, then AttackMonster settles it. The score
        // goes 0 → 50 → 110 for two perfect kills in a row (+50, then +60), and then to 120 for
        // the normal kill (+10), which resets prefectTime to 0.
        Enter(perfect, Box(first));
        Assert.Equal(KillType.Prefect, first.killType);
        check.AttackMonster();
        Assert.Equal(1, check.prefectTime);
        Assert.Equal(50, GameInfo.Instance.AccountCheck.CurScore);
        Assert.Equal("完美 x1  +50", ui.perfectText.text);
        Enter(perfect, Box(second));
        check.AttackMonster();
        Assert.Equal(2, check.prefectTime);
        Assert.Equal(110, GameInfo.Instance.AccountCheck.CurScore);
        Assert.Equal(2, GameInfo.Instance.MissionCheck.PerfectDefeatCounts);

        Enter(normal, Box(third));
        check.AttackMonster();
        Assert.Equal(KillType.Normal, third.killType);
        Assert.Equal(0, check.prefectTime);
        Assert.Equal(120, GameInfo.Instance.AccountCheck.CurScore);
        Assert.Equal(120, GameInfo.Instance.AccountCheck.KillMonsScore);
        // The normal kill marks the monster inactive and hides it within half a second, while the
        // earlier perfect kill has already returned first to the pool.
        Assert.False(third.isActive);
        EngineHost.RunSeconds(0.5f);
        Assert.False(third.gameObject.activeSelf);
        Assert.False(ItemsPool().IsSpawned(first.transform));

        // A second kill of the same monster gives nothing more.
        Assert.Equal(KillType.None, third.BeKill());
        third.SuccessKillAddValue();
        Assert.Equal(120, GameInfo.Instance.AccountCheck.CurScore);
    }

    [Fact]
    public void AHitThatLeavesHealthKnocksTheMonsterBackAndBreaksTheStreakLightningKillsAtOnce()
    {
        Runner();
        MonsterCheck check = KillZones(out _, out MonsterColliderCheck perfect);
        StandMonsObs big = Monster<StandMonsObs>("Big", m => m.formType = FormType.Big);
        // The streak is preset to 3 to show that a hit which leaves health (Big's 200 cut to 100)
        // resets it to 0 instead of adding to it.
        check.prefectTime = 3;
        Enter(perfect, Box(big));
        check.AttackMonster();
        Assert.Equal(100f, big.MonsHP);
        Assert.Equal(0, check.prefectTime);
        Assert.True(big.isActive);
        EngineHost.RunSeconds(0.4f);
        // The surviving monster is knocked back to about x 2.5 within 0.4 seconds.
        Assert.Equal(2.5f, big.transform.localPosition.x, 2);

        // Leaving the zone clears the grade.
        perfect.gameObject.SendMessage("OnTriggerExit", Box(big), SendMessageOptions.DontRequireReceiver);
        Assert.Equal(KillType.None, big.killType);

        // No setup is passed, yet the stored "Big" prefab keeps the Big form; with IsLeidianFuti
        // set, one perfect hit defeats it.
        StandMonsObs other = Monster<StandMonsObs>("Big");
        GameInfo.Instance.RoleInfo.IsLeidianFuti = true;
        Enter(perfect, Box(other));
        check.AttackMonster();
        Assert.False(other.isActive);
        Assert.Equal(KillType.Prefect, other.killType);
    }

    [Fact]
    public void TreadingASnowmanIsAPerfectKillWithTheTreadBonusAndSpringsTheRunner()
    {
        RoleController role = Runner();
        role.isStopRun = true;
        // The tread bonuses set here reappear unchanged in CurScore and CurCoin, so the tread kill
        // adds exactly these fixed amounts.
        GameInfo.Instance.PropertyAdd.fixedAdd[PropertyAddType.Playing_score_tread] = 30;
        GameInfo.Instance.PropertyAdd.fixedAdd[PropertyAddType.Playing_coin_tread] = 3;
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(6, 2, 0);
        SpringMonsObs mons = Monster<SpringMonsObs>("Spring", m => m.monsterType = MonsterType.SLM);
        mons.targetPosition = target;
        mons.BeTread();
        Assert.Equal(KillType.Prefect, mons.killType);
        Assert.False(mons.gameObject.activeSelf);
        Assert.Equal(1, GameInfo.Instance.MissionCheck.TreadSLMCounts);
        Assert.Equal(30, GameInfo.Instance.AccountCheck.CurScore);
        Assert.Equal(3, GameInfo.Instance.AccountCheck.CurCoin);
        // Treading shields the runner and springs it toward targetPosition. It is above y 1 after
        // 0.1 seconds, and by 0.3 seconds it is unshielded and at x 6, the target's x.
        Assert.True(role.isShield);
        EngineHost.RunSeconds(0.1f);
        Assert.True(role.transform.position.y > 1);
        EngineHost.RunSeconds(0.2f);
        Assert.False(role.isShield);
        Assert.Equal(6f, role.transform.position.x, 0);
    }

    [Fact]
    public void BreakingTheKillHelperSnowmanSweepsMonstersAheadAndFinishesObstacles()
    {
        RoleController role = Runner();
        role.isStopRun = true;
        MonsterCheck check = KillZones(out MonsterColliderCheck normal, out _);
        GameInfo.Instance.PropertyAdd.fixedAdd[PropertyAddType.Playing_coin_snowman] = 4;
        SpawnPool pool = ItemsPool();
        GameObject snowPrefab = new GameObject("Snowman");
        snowPrefab.SetActive(false);
        snowPrefab.AddComponent<KillHelperObs>();
        pool.prefabs["Snowman"] = snowPrefab.transform;
        KillHelperObs snowman = pool.Spawn("Snowman").GetComponent<KillHelperObs>();
        snowman.Init();
        MoveMonsObs mons = Monster<MoveMonsObs>("Move");
        // The "Spike" prefab carries TunnelDoorObs and a tagged BoxCollider child, so the same
        // helper sweeps it as an obstacle.
        GameObject spikePrefab = new GameObject("Spike");
        spikePrefab.SetActive(false);
        spikePrefab.AddComponent<TunnelDoorObs>();
        Child(spikePrefab, "BoxCollider").AddComponent<BoxCollider>().gameObject.tag = "Item";
        pool.prefabs["Spike"] = spikePrefab.transform;
        Transform spike = pool.Spawn("Spike");

        // Breaking the snowman turns the kill helper on, counts the break and pays the snowman
        // coin bonus of 4.
        snowman.GetItem();
        KillHelperCheck helper = KillHelperCheck.Instance;
        Assert.True(helper.KillHelperState);
        Assert.Equal(1, GameInfo.Instance.MissionCheck.BreakSnowmanCounts);
        Assert.Equal(4, GameInfo.Instance.AccountCheck.CurCoin);
        // A swept monster is a perfect kill that feeds the streak and scores 50 like a zone kill,
        // and a swept obstacle is hidden.
        Enter(helper, Box(mons));
        Enter(helper, Box(spike));
        Assert.True(mons.isHelperKilled);
        Assert.Equal(KillType.Prefect, mons.killType);
        Assert.Equal(1, check.prefectTime);
        Assert.Equal(50, GameInfo.Instance.AccountCheck.CurScore);
        Assert.False(spike.gameObject.activeSelf);

        // The helper switches off within 0.35 seconds and is reparented under the runner; the
        // snowman returns to the pool 0.3 seconds later.
        EngineHost.RunSeconds(0.35f);
        Assert.False(helper.KillHelperState);
        Assert.Same(role.transform, helper.transform.parent);
        EngineHost.RunSeconds(0.3f);
        Assert.False(pool.IsSpawned(snowman.transform));

        // Back from the pool, the swept monster is graded afresh: a normal kill stays normal.
        EngineHost.RunSeconds(1f);
        MoveMonsObs again = Monster<MoveMonsObs>("Move");
        Assert.Same(mons, again);
        Enter(normal, Box(again));
        check.AttackMonster();
        Assert.Equal(KillType.Normal, again.killType);
    }

    [Fact]
    public void BossSpaceShieldKillsMonstersPerfectlyAndDropsLootOnlyInBossSpace()
    {
        Runner();
        new GameObject("MonsterCheck").AddComponent<MonsterCheck>();
        MonsterSpaceShieldCheck shield = new GameObject("Shield").AddComponent<MonsterSpaceShieldCheck>();
        MoveMonsObs mons = Monster<MoveMonsObs>("Move", m => m.monsterType = MonsterType.Cactus);
        // Outside boss space the shield leaves the monster active. Once isBossSpace is set, the
        // same entry kills it as perfect, scores 10, counts the cactus and the boss-space perfect
        // kill, and pays coins.
        Enter(shield, Box(mons));
        Assert.True(mons.isActive);

        GameInfo.Instance.isBossSpace = true;
        Enter(shield, Box(mons));
        Assert.False(mons.isActive);
        Assert.Equal(KillType.Prefect, mons.killType);
        Assert.Equal(10, GameInfo.Instance.AccountCheck.CurScore);
        Assert.Equal(1, GameInfo.Instance.MissionCheck.PerfectDefeatCountsInBossSpace);
        Assert.Equal(1, GameInfo.Instance.MissionCheck.KillCactusCounts);
        Assert.Equal(1 * 5 + 2 * 1, GameInfo.Instance.AccountCheck.CurCoin);
        // The killed monster is flung to about x 5.8 within 0.4 seconds and then hidden.
        EngineHost.RunSeconds(0.4f);
        Assert.Equal(5.8f, mons.transform.localPosition.x, 1);
        Assert.False(mons.gameObject.activeSelf);
    }

    [Fact]
    public void AiLeiThrowsItsCuttersOnceOnFirstContactButNotInBossSpace()
    {
        Runner();
        KillZones(out _, out _);
        // The FlyCutter prefab is registered under that name in ItemsPool, which is where the
        // thrown cutters are later found.
        GameObject cutterPrefab = new GameObject("FlyCutter");
        cutterPrefab.SetActive(false);
        FlyCutterObs fly = cutterPrefab.AddComponent<FlyCutterObs>();
        fly.cutterTran = Child(cutterPrefab, "Blade").transform;
        fly.parti = Child(cutterPrefab, "Effect").AddComponent<ParticleSystem>();
        ItemsPool().prefabs["FlyCutter"] = cutterPrefab.transform;
        AiLeiMonsterObs mons = Monster<AiLeiMonsterObs>("AiLei", m =>
        {
            // With itemDataId and propertyId both 6, the cutter hurt and the contact hurt each
            // come out as 1.
            m.itemDataId = 6;
            m.propertyId = 6;
        });
        Assert.Equal(1, mons.flyCutterHurt);
        Assert.Equal(1, mons.hurt);
        Collider player = new GameObject("PlayerBox").AddComponent<BoxCollider>();
        player.gameObject.tag = "Player";
        // Entering twice checks that only the first contact throws. About two seconds later the
        // pool holds four cutters, the first more than two units left of the monster.
        Enter(mons, player);
        Enter(mons, player);
        EngineHost.RunSeconds(2.2f);
        FlyCutterObs[] cutters = ItemsPool().GetComponentsInChildren<FlyCutterObs>();
        Assert.Equal(4, cutters.Length);
        Assert.True(cutters[0].transform.position.x < mons.transform.position.x - 2);

        float hp = GameInfo.Instance.RoleInfo.CurHp;
        // A cutter's GetItem takes flyCutterHurt, which is 1, from the runner's health.
        cutters[0].GetItem();
        Assert.Equal(hp - 1, GameInfo.Instance.RoleInfo.CurHp);

        // In boss space a fresh AiLei throws nothing, so the count stays at the four from before.
        GameInfo.Instance.isBossSpace = true;
        AiLeiMonsterObs second = Monster<AiLeiMonsterObs>("AiLei");
        Enter(second, player);
        EngineHost.RunSeconds(1f);
        Assert.Equal(4, ItemsPool().GetComponentsInChildren<FlyCutterObs>().Length);
    }

    [Fact]
    public void BouncingMonsterHopsAboveItsStartAndSlidesLeft()
    {
        Runner();
        BounceMonsObs mons = Monster<BounceMonsObs>("Bounce");
        mons.FindCollider();
        // Sampled over 15 frames, the height never dips below the start and peaks between 0.1 and
        // 0.3; two seconds later the monster has slid past x -2.
        float top = 0;
        for (int i = 0; i < 15; i++)
        {
            EngineHost.Frame();
            top = Math.Max(top, mons.transform.localPosition.y);
            Assert.True(mons.transform.localPosition.y >= 0);
        }
        Assert.InRange(top, 0.1f, 0.3f);
        EngineHost.RunSeconds(2f);
        Assert.True(mons.transform.localPosition.x < -2);
    }

    [Fact]
    public void BossFollowsTheRunnerLosesHealthToKnockedMonstersAndDiesWithScoreAndLoot()
    {
        RoleController role = Runner();
        GameInfo.Instance.isBossSpace = true;
        // Adition_atk is set before the fight; with it set, the two counted hits below take the
        // boss from 1000 health to 500.
        GameInfo.Instance.PropertyAdd.percentAdd[PropertyAddType.Adition_atk] = 4;
        GameUIControl ui = new GameObject("GameUI").AddComponent<GameUIControl>();
        GameObject prefab = new GameObject("Boss");
        prefab.SetActive(false);
        MonsterBossObs boss = prefab.AddComponent<MonsterBossObs>();
        // The boss prefab is built by hand, with MonsBossAnim on Model and MonsBossAnimCallBack as
        // a state behaviour on that object's Animator.
        boss.monsBossAnimator = Child(prefab, "Model").AddComponent<MonsBossAnim>();
        boss.monsBossAnimator.gameObject.AddComponent<Animator>().AddBehaviour<MonsBossAnimCallBack>();
        ItemsPool().prefabs["Boss"] = prefab.transform;
        boss = ItemsPool().Spawn("Boss").GetComponent<MonsterBossObs>();
        boss.Init();
        Assert.Equal(1000, ui.bossMaxHp);
        Assert.Equal(15, ui.bossHpBars);

        EngineHost.RunSeconds(1f);
        // After a second the boss stays 4 to 6 units ahead of the runner.
        Assert.InRange(boss.transform.position.x, role.transform.position.x + 4f, role.transform.position.x + 6f);

        MoveMonsObs mons = Monster<MoveMonsObs>("Move");
        // A monster that enters while still active does no damage. Hits count only after isActive
        // is cleared, and a counted hit plays the Dub_Girl2 clip and sets BehitTrigger.
        Enter(boss, Box(mons));
        Assert.Equal(1000, ui.bossHp);
        mons.isActive = false;
        Enter(boss, Box(mons));
        Enter(boss, Box(mons));
        Assert.Equal(500, ui.bossHp);
        Assert.Contains(AudioManger.Instance.GetComponents<AudioSource>(), s => s.clip.name == "Dub_Girl2");
        Assert.True(boss.monsBossAnimator.GetComponent<Animator>().GetBool("BehitTrigger"));

        mons.isActive = false;
        // The next counted hit kills the boss. It is hidden, KillBossCounts rises, 100 score and
        // the coins are paid, and a BossDropItemsList with 15 children appears.
        Enter(boss, Box(mons));
        Assert.False(boss.gameObject.activeSelf);
        Assert.Equal(1, GameInfo.Instance.MissionCheck.KillBossCounts);
        Assert.Equal(100, GameInfo.Instance.AccountCheck.CurScore);
        Assert.Equal(5 * 5 + 10 * 1, GameInfo.Instance.AccountCheck.CurCoin);
        BossDropItemsList loot = UnityEngine.Object.FindObjectOfType<BossDropItemsList>();
        Assert.Equal(15, loot.transform.childCount);

        // With the runner stopped, boss space ends within 2.1 seconds. About 3.5 seconds later the
        // loot is hidden, within 3.5 units of the point offset (0.8, 0.6, -1) from the runner.
        role.isStopRun = true;
        EngineHost.RunSeconds(2.1f);
        Assert.False(GameInfo.Instance.isBossSpace);
        EngineHost.RunSeconds(3.5f);
        Assert.False(loot.gameObject.activeSelf);
        Assert.True(Vector3.Distance(loot.transform.position, role.transform.position + new Vector3(0.8f, 0.6f, -1)) < 3.5f);
    }

    [Fact]
    public void BossLootCarriesItsItemsWithTheirIconsAndMarksPieces()
    {
        Runner();
        // Gold is read before the kill so the check below sees exactly the one added by the drop.
        int gold = new UIContext().Gold;
        BossSpace.Instance.bossGoldCount = 0;
        BossSpace.Instance.bossSilverCount = 1;
        // One silver and two drop ids give three loot children: the two items first, then the
        // coin. Only the second item, 31001, shows ChipFlag.
        BossSpace.Instance.bossDropItemIds = new[] { 1, 31001 };
        GameInfo.Instance.PropertyAdd.fixedAdd[PropertyAddType.Occultbuff_silver2coin] = 1;
        BossSpace.Instance.BossBeKilled();
        Transform loot = UnityEngine.Object.FindObjectOfType<BossDropItemsList>().transform;
        Assert.Equal(3, loot.childCount);
        Assert.False(loot.GetChild(0).Find("ChipFlag").gameObject.activeSelf);
        Assert.True(loot.GetChild(1).Find("ChipFlag").gameObject.activeSelf);
        Assert.Equal("gold", loot.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(gold + 1, MonoSingletonBase<ContextMgr>.Instance.UI.Gold);
        Assert.Equal(5, GameInfo.Instance.AccountCheck.CurCoin);

        // The coin falls after its pop, and a pause holds the fall.
        EngineHost.RunSeconds(1.6f);
        GameInfo.Instance.IsPause = true;
        float y = loot.GetChild(2).localPosition.y;
        EngineHost.RunSeconds(0.3f);
        Assert.Equal(y, loot.GetChild(2).localPosition.y);
    }

    [Fact]
    public void BossCountsRepeatedShow2PlaysUntilItRunsAgain()
    {
        // The boss is created bare and wired straight into the callback, with no Init or pool.
        MonsterBossObs boss = new GameObject("Boss").AddComponent<MonsterBossObs>();
        Animator anim = new GameObject("Model").AddComponent<Animator>();
        anim.AddBehaviour<MonsBossAnimCallBack>().monsBoss = boss;
        // Entering Show2 and then Show2Temp counts two plays in the Animator's Show2Times, and
        // entering Run_forward resets the boss's Show2AnimPlayTimes to 0.
        anim.EnterState("Show2");
        anim.EnterState("Show2Temp");
        Assert.Equal(2, anim.GetInteger("Show2Times"));
        anim.EnterState("Run_forward");
        Assert.Equal(0, boss.Show2AnimPlayTimes);
    }
}
