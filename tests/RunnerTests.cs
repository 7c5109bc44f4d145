/*
 * Drives the runner's gameplay components through the test host. Each test builds only the objects
 * a component looks for: named children, tags, pools and animator states. It then calls the
 * component, or sends the Unity messages the engine would send, advances time with EngineHost, and
 * checks the shared GameInfo runner state, animator parameters, pool membership and playing
 * sounds. Runner and Hero build the role that pickups, combos and space items reach for. Objects
 * that must be complete before their components wake are built inactive and switched on last. The
 * numbers traced below show the runner starting at 5 health, 0 energy and 100 attack.
 */
using System.Collections.Generic;
using System.Linq;
using CustomET;
using PathologicalGames;
using SolbeTro;
using UnityEngine;
using Xunit;

/// <summary>
/// Pickups and ornaments, the hero's animation, the role model on the UI, the
/// runner's health and energy, road sections and the enlarged space.
/// </summary>
public class RunnerTests : GameTest
{
    /// <summary>
    /// A bare RoleController whose restore particle the health prop plays, so a playing particle
    /// shows the heal reached this runner.
    /// </summary>
    private static RoleController Runner()
    {
        RoleController role = new GameObject("Role").AddComponent<RoleController>();
        role.restorePowerParticle = Child(role.gameObject, "Restore").AddComponent<ParticleSystem>();
        return role;
    }

    /// <summary>
    /// The hero model: AnimatorManager on the role, its mesh Animator carrying the state callbacks.
    /// </summary>
    private static Animator Hero(RoleController role)
    {
        // EngineHost.Frame at the end lets these components wake and link up before any test reads
        // role.animatorManager or enters a state.
        role.gameObject.AddComponent<AnimatorManager>();
        Animator anim = Child(role.gameObject, "Model").AddComponent<Animator>();
        anim.AddBehaviour<AnimatorStateCallBack>();
        // Played by the state callbacks on entering Attack1 and Attack3.
        role.attack1Particle = Child(role.gameObject, "Attack1").AddComponent<ParticleSystem>();
        role.attack3Particle = Child(role.gameObject, "Attack3").AddComponent<ParticleSystem>();
        EngineHost.Frame();
        return anim;
    }

    private static bool SoundPlaying(string name)
    {
        // A name counts only while a source on the AudioManger object holds that clip and is
        // playing, so a stopped sound reads false.
        return AudioManger.Instance.GetComponents<AudioSource>().Any(s => s.clip != null && s.clip.name == name && s.isPlaying);
    }

    private static bool Fired(Animator anim, string trigger)
    {
        // A trigger reads as a set bool until consumed. Resetting it here keeps a trigger set by
        // an earlier call from passing a later check, so the Attack1Trigger of the first hit
        // cannot satisfy the check after the third.
        bool set = anim.GetBool(trigger);
        anim.ResetTrigger(trigger);
        return set;
    }

    [Fact]
    public void HealthPropHealsAndScoresEnergyPropAddsEnergyBothVanish()
    {
        RoleController role = Runner();
        // Score per prop is 20, so one pickup takes CurScore from 0 to 20.
        GameInfo.Instance.PropertyAdd.fixedAdd[PropertyAddType.Playing_score_prop] = 20;
        // Health drops from 5 to 3 so the heal is visible: one blood prop brings it to 4, which is
        // below the cap.
        GameInfo.Instance.RoleInfo.CurHp -= 2;
        BloodProp blood = Spawn<BloodProp>("Blood", go => go.AddComponent<BloodProp>());
        blood.GetItem();
        Assert.Equal(4f, GameInfo.Instance.RoleInfo.CurHp);
        Assert.Equal(20, GameInfo.Instance.AccountCheck.CurScore);
        Assert.True(role.restorePowerParticle.isPlaying);
        Assert.False(blood.gameObject.activeSelf);

        // The energy prop raises CurMp from 0 to 1 and hands its object back to ItemsPool rather
        // than only hiding it.
        BiggerProp energy = Spawn<BiggerProp>("Bigger", go => go.AddComponent<BiggerProp>());
        energy.GetItem();
        Assert.Equal(1f, GameInfo.Instance.RoleInfo.CurMp);
        Assert.False(PoolManager.Pools["ItemsPool"].IsSpawned(energy.transform));
    }

    [Fact]
    public void MagnetPullsPropsInReachToTheRunnerWhoEatsThem()
    {
        RoleController role = Runner();
        GameObject magnetGo = Child(role.gameObject, "Magnet");
        SphereCollider sphere = magnetGo.AddComponent<SphereCollider>();
        MagnetCheck magnet = magnetGo.AddComponent<MagnetCheck>();
        // Large sets the trigger radius to 3; None shrinks it to 0.01.
        magnet.Magnet(MagnetCheck.MagnetColliderType.Large);
        Assert.Equal(3f, sphere.radius);
        magnet.Magnet(MagnetCheck.MagnetColliderType.None);
        Assert.Equal(0.01f, sphere.radius);

        // Health goes from 5 to 4 so that eating the pulled prop shows as a return to 5.
        GameInfo.Instance.RoleInfo.CurHp -= 1;
        BloodProp blood = Spawn<BloodProp>("Blood", go =>
        {
            go.AddComponent<BloodProp>();
            // The prop's collider sits on a child tagged Item; that child is what the magnet's
            // trigger is given.
            Child(go, "Box").AddComponent<BoxCollider>().gameObject.tag = "Item";
        });
        blood.transform.position = new Vector3(3, 1, 0);
        // Sent by hand in place of a physics contact. The prop starts 3 units from the runner at
        // the origin.
        magnetGo.SendMessage("OnTriggerEnter", blood.transform.Find("Box").GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        EngineHost.Frames(3);
        // An x between 0.5 and 2.9 after three frames means the prop moved toward the runner
        // without reaching it yet.
        Assert.InRange(blood.transform.position.x, 0.5f, 2.9f);
        // While paused the pull stops: five frames leave the position exactly as it was.
        GameInfo.Instance.IsPause = true;
        Vector3 held = blood.transform.position;
        EngineHost.Frames(5);
        Assert.Equal(held, blood.transform.position);
        GameInfo.Instance.IsPause = false;
        // Within a second of unpausing the prop reaches the runner, is hidden and heals 4 to 5.
        EngineHost.RunSeconds(1f);
        Assert.False(blood.gameObject.activeSelf);
        Assert.Equal(5f, GameInfo.Instance.RoleInfo.CurHp);
    }

    [Fact]
    public void SoundPropPlaysItsSoundByChance()
    {
        // With rate left at its default the sound never starts. Rate 100 makes it certain, so
        // GetItem rolls the chance on each call.
        AudioProp never = new GameObject("Never").AddComponent<AudioProp>();
        never.audioId = "G_Jump";
        never.GetItem();
        Assert.False(SoundPlaying("G_Jump"));
        AudioProp always = new GameObject("Always").AddComponent<AudioProp>();
        always.audioId = "G_Jump";
        always.rate = 100;
        always.GetItem();
        Assert.True(SoundPlaying("G_Jump"));
    }

    [Fact]
    public void OrnamentsPlayOnceWhenMetAndResetForReuse()
    {
        // Init plays the reset clip on the Model's Animation. GetItem plays tan and hides the
        // trigger child so the ornament cannot fire twice. A second Init shows the trigger again
        // for reuse.
        OrnamentCaotai grass = new GameObject("Caotai").AddComponent<OrnamentCaotai>();
        Animation clips = Child(grass.gameObject, "Model").AddComponent<Animation>();
        clips.AddClip(new AnimationClip(), "reset");
        clips.AddClip(new AnimationClip(), "tan");
        grass.AniTriggerCol = Child(grass.gameObject, "Trigger").transform;
        grass.Init();
        Assert.True(clips.IsPlaying("reset"));
        grass.GetItem();
        Assert.True(clips.IsPlaying("tan"));
        Assert.False(grass.AniTriggerCol.gameObject.activeSelf);
        grass.Init();
        Assert.True(grass.AniTriggerCol.gameObject.activeSelf);

        OrnamentFlower flower = new GameObject("Flower").AddComponent<OrnamentFlower>();
        // The Model's own Animator carries the controller. After Init and a frame, the controller
        // has moved to Model/mesh and the Model's Animator is gone, so GetItem sets Play on the
        // mesh.
        Child(flower.gameObject, "Model").AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
        Animator mesh = Child(flower.gameObject, "Model/mesh").AddComponent<Animator>();
        flower.AniTriggerCol = Child(flower.gameObject, "Trigger").transform;
        flower.Init();
        EngineHost.Frame();
        Assert.NotNull(mesh.runtimeAnimatorController);
        Assert.Null(flower.transform.Find("Model").GetComponent<Animator>());
        flower.GetItem();
        Assert.True(mesh.GetBool("Play"));
        Assert.False(flower.AniTriggerCol.gameObject.activeSelf);
    }

    [Fact]
    public void ItemsAreBuiltFromTheirPrefabWithTheModelsAndEffectsTheItemTableNames()
    {
        PrefabsCollection prefabs = new GameObject("Prefabs").AddComponent<PrefabsCollection>();
        GameObject gold = new GameObject("Gold");
        // Ids 1 and 2 have item table rows; Rock keeps id 0.
        gold.AddComponent<ItemBase>().itemDataId = 1;
        Child(gold, "Model");
        Child(gold, "Effect");
        GameObject gem = new GameObject("Gem");
        gem.AddComponent<ItemBase>().itemDataId = 2;
        Child(gem, "Model");
        GameObject rock = new GameObject("Rock");
        rock.AddComponent<ItemBase>();
        prefabs.itemPrefabs = new[] { gold.transform, gem.transform, rock.transform };
        prefabs.itemModels = new[] { new GameObject("Coin").transform };
        prefabs.itemEffect = new[] { new GameObject("CoinShine").transform };
        // Present for the image-type item built from the gem's row.
        new GameObject("ImageLoad").AddComponent<ImageLoad>();

        // The result is a new instance, not the prefab. Id 1 is a model item: Coin is cloned under
        // Model and CoinShine under Effect.
        Transform item = prefabs.getItemTransformByName("Gold");
        Assert.NotSame(gold.transform, item);
        Assert.Equal(AssetType.Model, item.GetComponent<ItemBase>().assetType);
        Assert.Equal("Coin(Clone)", item.Find("Model").GetChild(0).name);
        Assert.Equal("CoinShine(Clone)", item.Find("Effect").GetChild(0).name);

        // Id 2 gets a sprite object named gem under its Model, raised 0.5 and drawn at sorting
        // order 10.
        Transform image = prefabs.getItemTransformByName("Gem").Find("Model").GetChild(0);
        Assert.Equal("gem", image.name);
        Assert.Equal(0.5f, image.localPosition.y);
        Assert.Equal(10, image.GetComponent<SpriteRenderer>().sortingOrder);
        // A name with no prefab returns null.
        Assert.Null(prefabs.getItemTransformByName("Nothing"));
        // Item 0 has no table row: built as it is, nothing added.
        Assert.Equal(0, prefabs.getItemTransformByName("Rock").childCount);
    }

    [Fact]
    public void AttackComboFollowsTheStatesEnteredAndRestartsAfterTheThirdHit()
    {
        RoleController role = Runner();
        Animator anim = Hero(role);
        AnimatorManager hero = role.animatorManager;
        // Each Attack sets the next trigger in the chain. EnterState stands in for the animator
        // reaching that state, whose callback sets isAttacking and plays the hit's particle and
        // sound.
        hero.Attack();
        Assert.True(Fired(anim, "Attack1Trigger"));
        anim.EnterState("Attack1");
        Assert.True(role.isAttacking);
        Assert.True(role.attack1Particle.isPlaying);
        Assert.True(SoundPlaying("G_Attack1"));
        hero.Attack();
        Assert.True(Fired(anim, "Attack2Trigger"));
        anim.EnterState("Attack2");
        hero.Attack();
        Assert.True(Fired(anim, "Attack3Trigger"));
        anim.EnterState("Attack3");
        Assert.True(role.attack3Particle.isPlaying);
        // Leaving Attack3 clears isAttacking, and the next Attack starts the chain again at
        // Attack1.
        anim.ExitState("Attack3");
        Assert.False(role.isAttacking);
        hero.Attack();
        Assert.True(Fired(anim, "Attack1Trigger"));

        // A pause after a hit ends the chain half a second later.
        anim.EnterState("Attack1");
        // Entering Run after Attack1 and then waiting 0.6 s, past the half-second window, resets
        // the chain, so only Attack1Trigger is set.
        anim.EnterState("Run");
        EngineHost.RunSeconds(0.6f);
        hero.Attack();
        Assert.True(Fired(anim, "Attack1Trigger"));
        Assert.False(anim.GetBool("Attack2Trigger"));
    }

    [Fact]
    public void LightningModeChainsTwoLightningHitsWithTheirEffect()
    {
        RoleController role = Runner();
        Animator anim = Hero(role);
        // With IsLeidianFuti set, Attack alternates between LeidianTrigger and Leidian2Trigger as
        // each Leidian state is entered.
        GameInfo.Instance.RoleInfo.IsLeidianFuti = true;
        role.animatorManager.Attack();
        Assert.True(Fired(anim, "LeidianTrigger"));
        anim.EnterState("LeidianAttack");
        // Entering LeidianAttack places the JN_leidianquan effect under ItemEffect.
        Assert.NotNull(ItemEffect.Instance.transform.Find("JN_leidianquan"));
        role.animatorManager.Attack();
        Assert.True(Fired(anim, "Leidian2Trigger"));
        anim.EnterState("LeidianAttack2");
        role.animatorManager.Attack();
        Assert.True(Fired(anim, "LeidianTrigger"));
    }

    [Fact]
    public void SpringFlightTimesTheAnimationAndLandsOnTheTarget()
    {
        RoleController role = Runner();
        Animator anim = Hero(role);
        // These arguments give an animator speed of 2 for the flight and set IsSpring and
        // SprForwardTrigger. At 0.2 s the runner is above y 1. By 0.5 s it is exactly on (10,0,0),
        // with IsSpring cleared and the speed back to 1.
        role.GoToTarget(new Vector3(10, 0, 0), 0.3f, 0.4165f, RoleController.SpringType.Forward, false);
        Assert.True(anim.GetBool("IsSpring"));
        Assert.True(anim.GetBool("SprForwardTrigger"));
        Assert.Equal(2f, anim.speed, 2);
        EngineHost.RunSeconds(0.2f);
        Assert.True(role.transform.position.y > 1);
        EngineHost.RunSeconds(0.3f);
        Assert.Equal(new Vector3(10, 0, 0), role.transform.position);
        Assert.False(anim.GetBool("IsSpring"));
        Assert.Equal(1f, anim.speed);
    }

    [Fact]
    public void StateCallbacksVoiceRunVariantsStartRunningAndIdleFlourishesLoop()
    {
        RoleController role = Runner();
        Animator anim = Hero(role);
        // With ShowType 2, entering G_Attack2 plays its sound and Spin plays G_Jump. Leaving Spin
        // sets ShowType back to 0 so the next run variant starts clean.
        anim.SetInteger("ShowType", 2);
        anim.EnterState("G_Attack2");
        Assert.True(SoundPlaying("G_Attack2"));
        anim.EnterState("Spin");
        Assert.True(SoundPlaying("G_Jump"));
        anim.ExitState("Spin");
        Assert.Equal(0, anim.GetInteger("ShowType"));

        // Standing still fires StayLittleAction2Trigger after 0.6 s and StayLittleAction1Trigger
        // after 6 more, so the idle flourishes alternate. Leaving Start sets IsMoveForward again,
        // and 7 s then pass with no flourish.
        role.animatorManager.IsMoveForward = false;
        EngineHost.RunSeconds(0.6f);
        Assert.True(Fired(anim, "StayLittleAction2Trigger"));
        EngineHost.RunSeconds(6f);
        Assert.True(Fired(anim, "StayLittleAction1Trigger"));
        anim.ExitState("Start");
        Assert.True(anim.GetBool("IsMoveForward"));
        EngineHost.RunSeconds(7f);
        Assert.False(anim.GetBool("StayLittleAction2Trigger"));
    }

    [Fact]
    public void RunVariantsNeverRepeatThePreviousOneAndWaitForTheCurrentToEnd()
    {
        RoleController role = Runner();
        Animator anim = Hero(role);
        int last = 0;
        for (int i = 0; i < 30; i++)
        {
            // RandomShow picks 1 to 3, never the previous value. A second call while Show runs
            // leaves the pick unchanged, and ExitState of Show allows the next pick. Thirty rounds
            // make a repeat likely to show up if the rule broke.
            role.animatorManager.RandomShow();
            int pick = anim.GetInteger("ShowType");
            Assert.InRange(pick, 1, 3);
            Assert.NotEqual(last, pick);
            role.animatorManager.RandomShow();
            Assert.Equal(pick, anim.GetInteger("ShowType"));
            anim.ExitState("Show");
            last = pick;
        }
    }

    [Fact]
    public void BoundEffectsShowUnderTheirAnchorsAndHideWhenTheStateEnds()
    {
        GameObject hero = new GameObject("Hero");
        // Kept inactive so AnimBindEffect wakes only after Effect and EffectTran are set.
        hero.SetActive(false);
        Animator anim = Child(hero, "Model").AddComponent<Animator>();
        anim.AddBehaviour<AnimStateToBindEffect>();
        AnimBindEffect bind = hero.AddComponent<AnimBindEffect>();
        GameObject effect = new GameObject("Glow");
        effect.AddComponent<ParticleSystem>();
        bind.Effect = effect;
        Transform hand = Child(hero, "Hand").transform;
        bind.EffectTran = new List<Transform> { hand };
        hero.SetActive(true);

        // Once active, a copy of AnimBindEffect sits on the Animator's object, where the state
        // behaviour finds it.
        AnimBindEffect copy = anim.GetComponent<AnimBindEffect>();
        Assert.NotNull(copy);
        // Two calls still leave one Glow under the hand, so the instance is reused. It plays on
        // layer 20, and leaving the Skill state hides it.
        copy.ShowAnimEffect();
        copy.ShowAnimEffect();
        Assert.Equal(1, hand.childCount);
        Transform glow = hand.Find("Glow");
        Assert.True(glow.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(20, glow.gameObject.layer);
        anim.ExitState("Skill");
        Assert.False(glow.gameObject.activeSelf);
    }

    [Fact]
    public void PartnerRepeatsItsShowAndTheFairyCheers()
    {
        PartnerAnimManager partner = new GameObject("Partner").AddComponent<PartnerAnimManager>();
        Animator anim = Child(partner.gameObject, "Model").AddComponent<Animator>();
        // After Enter and a frame, ShowTrigger fires, and it fires again by 8.2 s. Help sets
        // HelpTrigger without waiting.
        partner.Init();
        partner.Enter();
        EngineHost.Frame();
        Assert.True(Fired(anim, "ShowTrigger"));
        EngineHost.RunSeconds(8.2f);
        Assert.True(Fired(anim, "ShowTrigger"));
        partner.Help();
        Assert.True(anim.GetBool("HelpTrigger"));

        GameObject fairyGo = new GameObject("Fairy");
        // Inactive until the Model Animator exists, so FairyAnimator wakes with it in place.
        fairyGo.SetActive(false);
        FairyAnimator fairy = fairyGo.AddComponent<FairyAnimator>();
        Animator fairyAnim = Child(fairyGo, "Model").AddComponent<Animator>();
        fairyGo.SetActive(true);
        fairy.Victory();
        Assert.True(fairyAnim.GetBool("VictoryTrriger"));
    }

    /// <summary>
    /// A role prefab as CharactersPool holds it: AnimatorManager, the skeleton dxm_MX with its
    /// dress parts (defaults active) and the bone Bip001, and RoleDressManager.
    /// </summary>
    private static void RolePrefab(SpawnPool pool, string name)
    {
        GameObject prefab = new GameObject(name);
        // Inactive like a pool template, so spawned copies wake only when taken from the pool.
        prefab.SetActive(false);
        GameObject skeleton = Child(prefab, "dxm_MX");
        Child(skeleton, "Bip001");
        foreach (string part in new[] { "head", "body", "hand", "foot" })
        {
            Child(skeleton, "dxm_" + part);
            // Each 02 variant starts hidden; the saved dress state decides which part of each pair
            // shows.
            Child(skeleton, "dxm_" + part + "02").SetActive(false);
        }
        prefab.AddComponent<RoleDressManager>();
        prefab.AddComponent<AnimatorManager>();
        Child(prefab, "Mesh").AddComponent<Animator>();
        // Keyed by name; role id 1 is spawned as dxm_role1.
        pool.prefabs[name] = prefab.transform;
    }

    [Fact]
    public void UiRoleModelIsSpawnedDressedShadowedAndVoiced()
    {
        GlobalVarMgr.loadingSceneType = LoadingType.type_UIScene;
        SpawnPool pool = PoolManager.Pools.Create("CharactersPool");
        RolePrefab(pool, "dxm_role1");
        RolePrefab(pool, "dxm_role2");
        // DressState 2 for role 1 shows head02 and hides head, while body keeps its default.
        Singleton<DBMgr>.Instance.SavePublicInfo("DressState", 1, "2");
        GameObject stage = new GameObject("To2D");
        Child(stage, "ModelNode");
        To2DManager manager = stage.AddComponent<To2DManager>();
        // The model is parented to ModelNode, turned 180 degrees, and its skeleton put on layer
        // 20. A frame later a Shadow sits under Bip001 at world y 2.18, and RoleShow1 plays.
        manager.SetRoleModel(1);
        Transform model = manager.RoleModelTran;
        Assert.Same(stage.transform.Find("ModelNode"), model.parent);
        Assert.Equal(180f, model.localEulerAngles.y, 1);
        Assert.Equal(20, model.Find("dxm_MX").gameObject.layer);
        Assert.True(model.Find("dxm_MX/dxm_head02").gameObject.activeSelf);
        Assert.False(model.Find("dxm_MX/dxm_head").gameObject.activeSelf);
        Assert.True(model.Find("dxm_MX/dxm_body").gameObject.activeSelf);
        EngineHost.Frame();
        Assert.Equal(2.18f, model.Find("dxm_MX/Bip001/Shadow").position.y, 3);
        Assert.True(SoundPlaying("RoleShow1"));

        // Switching roles despawns the old model and replaces its voice with RoleShow2.
        manager.SetRoleModel(2);
        Assert.False(pool.IsSpawned(model));
        Assert.False(SoundPlaying("RoleShow1"));
        Assert.True(SoundPlaying("RoleShow2"));

        // With dress 0 the respawned model shows the default head. The changeDress event for role
        // 1 then applies the newly saved dress 2 to the current model.
        Singleton<DBMgr>.Instance.SavePublicInfo("DressState", 1, "0");
        manager.SetRoleModel(1);
        Assert.True(manager.RoleModelTran.Find("dxm_MX/dxm_head").gameObject.activeSelf);
        Singleton<DBMgr>.Instance.SavePublicInfo("DressState", 1, "2");
        Singleton<EventDispatcher>.Instance.Dispatch("changeDress", 1);
        Assert.True(manager.RoleModelTran.Find("dxm_MX/dxm_head02").gameObject.activeSelf);
    }

    [Fact]
    public void ResultScreenModelIsPlacedAndPlaysTheResultAnimation()
    {
        SpawnPool pool = PoolManager.Pools.Create("CharactersPool");
        RolePrefab(pool, "dxm_role1");
        GameObject stage = new GameObject("To3D");
        Child(stage, "ModelNode");
        To2DManager1 manager = stage.AddComponent<To2DManager1>();
        // The model takes the given local position and scale, Win sets WinTrigger, and with no
        // saved dress the default parts stay active.
        manager.LoadRoleModel(1, new Vector3(1, 2, 3), Vector3.one * 2, new Vector3(0, 90, 0), To2DManager1.AnimationType.Win);
        Transform model = manager.RoleModelTran1;
        Assert.Equal(new Vector3(1, 2, 3), model.localPosition);
        Assert.Equal(Vector3.one * 2, model.localScale);
        Assert.True(model.Find("Mesh").GetComponent<Animator>().GetBool("WinTrigger"));
        Assert.True(model.Find("dxm_MX/dxm_foot").gameObject.activeSelf);

        // The second stage takes its pool on waking too.
        GameObject stage2 = new GameObject("To3D2");
        Child(stage2, "ModelNode");
        To2DManager2 second = stage2.AddComponent<To2DManager2>();
        second.SetRoleModel(1);
        Assert.Same(stage2.transform.Find("ModelNode"), second.RoleModelTran.parent);
    }

    [Fact]
    public void RunnerHealthAndEnergyReportEveryChangeAndStayCapped()
    {
        // The events report every new value. Health: 5 - 2 = 3, then 3 + 5 is capped at 5. Energy:
        // 0 + 2 = 2, then 2 + 2 is capped at 3. Attack starts at 100.
        RoleRTInfo info = GameInfo.Instance.RoleInfo;
        List<float> hp = new List<float>();
        List<float> mp = new List<float>();
        info.RoleHpChangeEvent += v => hp.Add(v);
        info.RoleMpChangeEvent += v => mp.Add(v);
        info.CurHp -= 2;
        info.CurHp += 5;
        info.CurMp += 2;
        info.CurMp += 2;
        Assert.Equal(new[] { 3f, 5f }, hp);
        Assert.Equal(new[] { 2f, 3f }, mp);
        Assert.Equal(100f, info.CurAtk);
    }

    [Fact]
    public void ExtraHealthIsKeptAboveTheMaximumAndDoubleAttackEnds()
    {
        // Addition_hp 2 makes Init start at 7, which is the maximum 5 plus 2 extra. Setting 6
        // keeps 1 as extraHp, and setting 4 clears it. Adition_atk 0.2 turns attack 100 into 120.
        GameInfo.Instance.PropertyAdd.fixedAdd[PropertyAddType.Addition_hp] = 2;
        GameInfo.Instance.PropertyAdd.percentAdd[PropertyAddType.Adition_atk] = 0.2f;
        RoleRTInfo info = GameInfo.Instance.RoleInfo.Init();
        Assert.Equal(7f, info.CurHp);
        info.CurHp = 6;
        Assert.Equal(1f, info.extraHp);
        info.CurHp = 4;
        Assert.Equal(0f, info.extraHp);
        Assert.Equal(4f, info.CurHp);

        Assert.Equal(120f, info.CurAtk, 3);
        // After a frame attack is 100 higher, at 220. Within 1.2 s it falls back to 120.
        info.SetDoubleAtk(1);
        EngineHost.Frame();
        Assert.Equal(220f, info.CurAtk, 3);
        EngineHost.RunSeconds(1.2f);
        Assert.Equal(120f, info.CurAtk, 3);
    }

    /// <summary>
    /// A road section prefab: its start and end colliders and an asteroid on it.
    /// </summary>
    private static Transform Section(string name)
    {
        GameObject section = new GameObject(name);
        section.SetActive(false);
        // The tags mark which crossing adds a section and which recycles the one behind.
        Child(section, "Start").AddComponent<BoxCollider>().gameObject.tag = "RoadStart";
        Child(section, "End").AddComponent<BoxCollider>().gameObject.tag = "RoadEnd";
        Child(section, "Rock").AddComponent<SpecialSpaceItem>().transform.localPosition = new Vector3(10, 0, 0);
        return section.transform;
    }

    [Fact]
    public void CrossingASectionEndAddsTheNextAndCrossingTheNextStartRecyclesThePrevious()
    {
        // Sections are made from the A and B templates in turn; the first comes from
        // CreateNextSection.
        SectionList road = SectionMgr.Instance.CurSectionList;
        road.prefabs.Add(Section("A"));
        road.prefabs.Add(Section("B"));
        Transform first = road.CreateNextSection();
        SectionCheck check = new GameObject("Role").AddComponent<SectionCheck>();
        Collider end = first.Find("End").GetComponent<Collider>();
        // The same End collider crossed twice adds only one section. It is B, placed at x 50, so
        // sections follow each other 50 apart.
        check.gameObject.SendMessage("OnTriggerEnter", end, SendMessageOptions.DontRequireReceiver);
        check.gameObject.SendMessage("OnTriggerEnter", end, SendMessageOptions.DontRequireReceiver);
        Assert.Equal(2, road.sections.Count);
        Transform second = road.sections[1];
        Assert.Equal("B", second.name);
        Assert.Equal(50f, second.position.x);

        // The runner knocks the rock off its place and breaks it; the next pass meets a fresh one where the template puts it.
        SpecialSpaceItem rock = first.Find("Rock").GetComponent<SpecialSpaceItem>();
        // Knocked off its place and broken with HP 1, which hides it.
        rock.transform.position = new Vector3(26, 5, 0);
        rock.HP = 1;
        rock.BeAttack();
        Assert.False(rock.gameObject.activeSelf);
        // Crossing B's Start destroys A, which reads as null by Unity's equality after a frame,
        // and leaves only B in the list.
        check.gameObject.SendMessage("OnTriggerEnter", second.Find("Start").GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        EngineHost.Frame();
        Assert.True(first == null);
        Assert.Equal(new[] { second }, road.sections);

        // Crossing B's End brings back A at x 100, active, with its rock reset to the template's
        // local (10,0,0), world 110, and HP 3.
        check.gameObject.SendMessage("OnTriggerEnter", second.Find("End").GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        Transform third = road.sections[1];
        Assert.Equal("A", third.name);
        Assert.True(third.gameObject.activeSelf);
        Assert.Equal(100f, third.position.x);
        rock = third.Find("Rock").GetComponent<SpecialSpaceItem>();
        Assert.True(rock.gameObject.activeSelf);
        Assert.Equal(new Vector3(110, 0, 0), rock.transform.position);
        Assert.Equal(3, rock.HP);
    }

    [Fact]
    public void SpaceItemsInRangeAreAttackedUntilTheyBreak()
    {
        RoleController role = Runner();
        Animator anim = Hero(role);
        GameObject checkGo = new GameObject("EnlargeCheck");
        EnlargeSpaceCheck check = checkGo.AddComponent<EnlargeSpaceCheck>();
        EnlargeSpaceColCheck zone = Child(checkGo, "Zone").AddComponent<EnlargeSpaceColCheck>();
        // The zone reports its trigger contacts to this check's ssiList.
        zone.check = check;
        SpecialSpaceItem rock = Spawn<SpecialSpaceItem>("Rock", go =>
        {
            // maxHP 2 means two hits are needed; the collider child is tagged Item.
            go.AddComponent<SpecialSpaceItem>().maxHP = 2;
            Child(go, "Box").AddComponent<BoxCollider>().gameObject.tag = "Item";
        });
        // With no setup this is a second copy of the Rock prefab, with the same Box child.
        SpecialSpaceItem passed = Spawn<SpecialSpaceItem>("Rock", null);
        Collider box = rock.transform.Find("Box").GetComponent<Collider>();
        // The same box entering twice is listed once. The passed rock enters and then exits, so
        // only the first rock remains.
        zone.gameObject.SendMessage("OnTriggerEnter", box, SendMessageOptions.DontRequireReceiver);
        zone.gameObject.SendMessage("OnTriggerEnter", box, SendMessageOptions.DontRequireReceiver);
        zone.gameObject.SendMessage("OnTriggerEnter", passed.transform.Find("Box").GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        zone.gameObject.SendMessage("OnTriggerExit", passed.transform.Find("Box").GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        Assert.Equal(new[] { rock }, check.ssiList);

        // A rock that takes more than one hit gets the enlarged attack instead of the combo.
        GameInfo.Instance.isEnlargeSpace = true;
        // With isEnlargeSpace set and a multi-hit rock in range, Attack fires EnlargeAttackTrigger
        // and not the combo.
        role.animatorManager.Attack();
        Assert.True(Fired(anim, "EnlargeAttackTrigger"));
        Assert.False(anim.GetBool("Attack1Trigger"));

        // Each AttackSSItem takes 1 HP: 2 becomes 1, then 0 removes the rock from the list, hides
        // it and places Role_BaoDian under ItemEffect. The rock outside the zone is untouched.
        check.AttackSSItem();
        Assert.Equal(1, rock.HP);
        check.AttackSSItem();
        Assert.Empty(check.ssiList);
        Assert.False(rock.gameObject.activeSelf);
        Assert.NotNull(ItemEffect.Instance.transform.Find("Role_BaoDian"));
        Assert.True(passed.gameObject.activeSelf);
    }
}
