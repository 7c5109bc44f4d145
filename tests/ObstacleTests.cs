/*
 * Drives each obstacle through its entry points: FindCollider when it comes into view, GetItem on
 * contact and TouchPlayerShield against a shield. It checks effects, motion, health and pool state
 * as EngineHost advances time, and the items come from GameTest's Spawn into ItemsPool. The last
 * test replaces direct calls with RunTo, which walks the runner along x and fakes the engine's
 * trigger callbacks from box overlaps. There the runner's own zone colliders decide which item
 * gets which call.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using SolbeTro;
using UnityEngine;
using Xunit;

/// <summary>
/// Obstacles on the road, met by the runner as the run scene meets them.
/// </summary>
public class ObstacleTests : GameTest
{
    private static RoleController Runner()
    {
        return new GameObject("Role").AddComponent<RoleController>();
    }

    /// <summary>
    /// Effect/ps is the particle child these obstacles use as their effect; FireObs exposes it as
    /// firePs and CutterObs as parti.
    /// </summary>
    private static ParticleSystem Effect(GameObject obs)
    {
        return Child(obs, "Effect/ps").AddComponent<ParticleSystem>();
    }

    [Fact]
    public void FireHurtsTheRunnerWhenTouchedAndIsKnockedAwayByAOneTimeShield()
    {
        RoleController role = Runner();
        FireObs fire = Spawn<FireObs>("Fire", go =>
        {
            Effect(go);
            go.AddComponent<FireObs>().hurt = 2;
        });
        // The fire effect stays stopped until FindCollider starts it.
        Assert.True(fire.firePs.isStopped);
        fire.FindCollider();
        Assert.True(fire.firePs.isPlaying);

        float hp = GameInfo.Instance.RoleInfo.CurHp;
        // Contact takes hurt, which is 2, and leaves the runner shielded for less than 1.2
        // seconds.
        fire.GetItem();
        Assert.Equal(hp - 2, GameInfo.Instance.RoleInfo.CurHp);
        Assert.True(role.isShield);
        EngineHost.RunSeconds(1.2f);
        Assert.False(role.isShield);

        // The one-time shield is used up by a single TouchPlayerShield, which stops the fire's
        // effect and flings it more than three units right within a second. The fire is back in
        // the pool by 2.3 seconds.
        role.isOneceShield = true;
        Vector3 start = fire.transform.position;
        fire.TouchPlayerShield();
        Assert.False(role.isOneceShield);
        Assert.True(fire.firePs.isStopped);
        EngineHost.RunSeconds(1f);
        Assert.True(fire.transform.position.x > start.x + 3);
        EngineHost.RunSeconds(1.3f);
        Assert.False(fire.gameObject.activeSelf);
        Assert.False(PoolManager.Pools["ItemsPool"].IsSpawned(fire.transform));
    }

    [Fact]
    public void ShieldRulesAndTheLastHitStopTheRunner()
    {
        RoleController role = Runner();
        AirShipObs ship = Spawn<AirShipObs>("Ship", go =>
        {
            go.AddComponent<Animator>();
            AirShipObs obs = go.AddComponent<AirShipObs>();
            obs.hurt = 10;
            obs.spilyAnimationState = "";
        });
        // No shield: contact with the shield trigger does nothing.
        Vector3 start = ship.transform.position;
        ship.TouchPlayerShield();
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(start, ship.transform.position);
        // A lasting shield knocks it away and stays on.
        role.isShield = true;
        ship.TouchPlayerShield();
        Assert.True(role.isShield);
        EngineHost.RunSeconds(0.5f);
        Assert.NotEqual(start, ship.transform.position);

        // A hit that empties health stops the run.
        role.isStopRun = false;
        // The hit of 10 leaves CurHp at zero or below, and that last hit is what turns isStopRun
        // back to true.
        ship.GetItem();
        Assert.True(GameInfo.Instance.RoleInfo.CurHp <= 0);
        Assert.True(role.isStopRun);
    }

    [Fact]
    public void CutterSpinsAndSlidesLeftPausesWithTheGameAndRecyclesItself()
    {
        Runner();
        CutterObs cutter = Spawn<CutterObs>("Cutter", go =>
        {
            // The cutter takes Model/blade as cutterTran by this path, and Effect supplies its
            // particle.
            Child(go, "Model/blade");
            Effect(go);
            go.AddComponent<CutterObs>().hurt = 1;
        });
        Assert.Equal("blade", cutter.cutterTran.name);
        cutter.FindCollider();
        Assert.True(cutter.parti.isPlaying);
        // After one second the cutter has spun and slid to an x between -7 and -4; pausing then
        // freezes that x to three places.
        EngineHost.RunSeconds(1f);
        float x = cutter.transform.position.x;
        Assert.InRange(x, -7f, -4f);
        Assert.NotEqual(Quaternion.identity, cutter.cutterTran.localRotation);

        GameInfo.Instance.IsPause = true;
        EngineHost.RunSeconds(1f);
        Assert.Equal(x, cutter.transform.position.x, 3);
        GameInfo.Instance.IsPause = false;
        // The remaining 8.5 seconds carry it on until it is despawned.
        EngineHost.RunSeconds(8.5f);
        Assert.False(cutter.gameObject.activeSelf);
        Assert.False(PoolManager.Pools["ItemsPool"].IsSpawned(cutter.transform));
    }

    [Fact]
    public void SpikeStartsLoweredAndRisesWhenFound()
    {
        Runner();
        DiciObs dici = Spawn<DiciObs>("Dici", go =>
        {
            DiciObs obs = go.AddComponent<DiciObs>();
            obs.ciTran = Child(go, "Ci").transform;
        });
        // The spike starts 0.27 below its rest and rises to 0 within 0.4 seconds of being found.
        // It drops straight back when a shielded runner touches it.
        Assert.Equal(-0.27f, dici.ciTran.localPosition.y, 3);
        dici.FindCollider();
        EngineHost.RunSeconds(0.4f);
        Assert.Equal(0f, dici.ciTran.localPosition.y, 3);

        RoleController.Instance.isShield = true;
        dici.TouchPlayerShield();
        Assert.Equal(-0.27f, dici.ciTran.localPosition.y, 3);
    }

    [Fact]
    public void ThornsPlayWithTheModelsControllerWhenFound()
    {
        Runner();
        JingjiObs thorns = Spawn<JingjiObs>("Jingji", go =>
        {
            GameObject model = Child(go, "Model");
            // The controller goes on Model's own Animator; one frame later the mesh's Animator has
            // a controller and Model's Animator is gone.
            model.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
            Child(model, "mesh").AddComponent<Animator>();
            go.AddComponent<JingjiObs>();
        });
        Animator anim = thorns.transform.Find("Model/mesh").GetComponent<Animator>();
        EngineHost.Frame();
        Assert.NotNull(anim.runtimeAnimatorController);
        Assert.Null(thorns.transform.Find("Model").GetComponent<Animator>());
        Assert.False(anim.GetBool("Play"));
        thorns.FindCollider();
        Assert.True(anim.GetBool("Play"));
    }

    [Fact]
    public void HangingSpikeSwingsOnceItsTriggerPointIsCrossed()
    {
        Runner();
        TieciHangObs hang = Spawn<TieciHangObs>("Hang", go =>
        {
            TieciHangObs obs = go.AddComponent<TieciHangObs>();
            obs.animTrrigerPoint = Child(go, "Points/Point").transform;
            obs.animTrrigerPoint.gameObject.AddComponent<TieciAnimTrrigerPoint>();
        });
        TieciAnimTrrigerPoint point = hang.animTrrigerPoint.GetComponent<TieciAnimTrrigerPoint>();
        // Crossing the point hides it and starts the swing at -25 degrees, reaching 25 by 0.3
        // seconds and -25 again by 0.6; Init shows the point again.
        point.TrrigerEnter();
        Assert.False(point.gameObject.activeSelf);
        Assert.Equal(-25f, Signed(hang.transform.localEulerAngles.x), 1);
        EngineHost.RunSeconds(0.3f);
        Assert.Equal(25f, Signed(hang.transform.localEulerAngles.x), 0);
        EngineHost.RunSeconds(0.3f);
        Assert.Equal(-25f, Signed(hang.transform.localEulerAngles.x), 0);

        hang.Init();
        Assert.True(point.gameObject.activeSelf);
    }

    [Fact]
    public void IronSpikePlaysItsClipAfterTheDelay()
    {
        Runner();
        TieciObs tieci = Spawn<TieciObs>("Tieci", go =>
        {
            TieciObs obs = go.AddComponent<TieciObs>();
            obs.obsAnim = go.AddComponent<Animation>();
            // The clip is five seconds long, so it is still playing when checked around the
            // 0.5-second delay: not yet at 0.3 seconds, playing by 0.7.
            obs.obsAnim.AddClip(new AnimationClip { length = 5 }, "down");
            obs.obsAnimName = "down";
            obs.delayTime = 0.5f;
            obs.hurt = 1;
        });
        tieci.StartTieciAnim();
        EngineHost.RunSeconds(0.3f);
        Assert.False(tieci.obsAnim.IsPlaying("down"));
        EngineHost.RunSeconds(0.4f);
        Assert.True(tieci.obsAnim.IsPlaying("down"));

        // An inactive spike does not hurt.
        float hp = GameInfo.Instance.RoleInfo.CurHp;
        tieci.isActive = false;
        tieci.GetItem();
        Assert.Equal(hp, GameInfo.Instance.RoleInfo.CurHp);
    }

    [Fact]
    public void TunnelDoorOpensOnlyWithTheTunnelBonus()
    {
        Runner();
        TunnelDoorObs door = Spawn<TunnelDoorObs>("Door", go => go.AddComponent<TunnelDoorObs>());
        // Without the Playing_tunnel bonus, GetItem leaves the door standing; with the bonus set
        // to 1, the door is despawned.
        door.GetItem();
        Assert.True(door.gameObject.activeSelf);

        GameInfo.Instance.PropertyAdd.fixedAdd[PropertyAddType.Playing_tunnel] = 1;
        door.GetItem();
        Assert.False(door.gameObject.activeSelf);
        Assert.False(PoolManager.Pools["ItemsPool"].IsSpawned(door.transform));

        // A door placed in the scene, not from the pool, is hidden.
        TunnelDoorObs placed = new GameObject("PlacedDoor").AddComponent<TunnelDoorObs>();
        placed.GetItem();
        Assert.False(placed.gameObject.activeSelf);
    }

    [Fact]
    public void ObstacleCheckCollectsTaggedObstaclesThroughTheirParents()
    {
        // ObsCheck registers itself as Instance. It adds the obstacle found on the parent of a
        // collider tagged Item, and ignores the untagged collider even though it has the same
        // parent.
        ObsCheck check = new GameObject("ObsCheck").AddComponent<ObsCheck>();
        GameObject fire = new GameObject("Fire");
        fire.AddComponent<DiciObs>();
        BoxCollider col = Child(fire, "BoxCollider").AddComponent<BoxCollider>();
        col.gameObject.tag = "Item";
        BoxCollider untagged = new GameObject("Other").AddComponent<BoxCollider>();
        untagged.transform.SetParent(fire.transform);
        check.gameObject.SendMessage("OnTriggerEnter", col, SendMessageOptions.DontRequireReceiver);
        check.gameObject.SendMessage("OnTriggerEnter", untagged, SendMessageOptions.DontRequireReceiver);
        Assert.Same(ObsCheck.Instance, check);
        Assert.Equal(new ObstacleBase[] { fire.GetComponent<DiciObs>() }, check.ObstacleList);
    }

    /// <summary>
    /// A road item spawned from ItemsPool at x, hit by its collider "Box" (tagged Item unless untagged).
    /// </summary>
    private static T OnRoad<T>(string name, float x, Action<GameObject> build, bool tagged = true) where T : ItemBase
    {
        // Position and tag are set on the spawned instance rather than the prefab, so a reused
        // instance gets them too.
        T item = Spawn<T>(name, go =>
        {
            Child(go, "Box").AddComponent<BoxCollider>();
            build(go);
        });
        item.transform.position = new Vector3(x, 0, 0);
        item.transform.Find("Box").gameObject.tag = tagged ? "Item" : "Untagged";
        return item;
    }

    /// <summary>
    /// Runs the frame loop until the runner reaches x (or stops), doing the engine's part after each frame:
    /// OnTriggerEnter/Exit to the runner's colliders for the pooled colliders whose boxes begin or
    /// stop overlapping theirs.
    /// </summary>
    private static void RunTo(RoleController role, float x, HashSet<(Collider, Collider)> touching)
    {
        // The loop also ends when the runner is stopped, so a hit that stops the run ends the walk
        // early.
        while (role.transform.position.x < x && !role.isStopRun)
        {
            EngineHost.Frame();
            foreach (Collider zone in role.GetComponentsInChildren<Collider>())
            {
                foreach (Collider item in PoolManager.Pools["ItemsPool"].GetComponentsInChildren<Collider>())
                {
                    // Overlap is tested on x and y only: two boxes touch when the distance between
                    // their centres is under half their summed sizes, and z is ignored.
                    Bounds a = zone.bounds, b = item.bounds;
                    bool now = Math.Abs(a.center.x - b.center.x) * 2 < a.size.x + b.size.x && Math.Abs(a.center.y - b.center.y) * 2 < a.size.y + b.size.y;
                    // Add succeeds only for a new pair and Remove only for one already present.
                    // Each zone therefore gets one OnTriggerEnter when an overlap begins and one
                    // OnTriggerExit when it ends, never repeats.
                    if (now ? touching.Add((zone, item)) : touching.Remove((zone, item)))
                    {
                        zone.SendMessage(now ? "OnTriggerEnter" : "OnTriggerExit", item, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    [Fact]
    public void TheRunnersZonesFindHurtShieldTakeAndProvokeTheItemsItPasses()
    {
        RoleController role = Runner();
        role.isStopRun = false;
        Child(role.gameObject, "KillHelper").AddComponent<BoxCollider>().gameObject.AddComponent<KillHelperCheck>();
        // Relative to the runner's x, Get spans ±0.5, Find spans x to x+8 and Attack spans x to
        // x+3. For the monster at 30 (box 29.5 to 30.5), Find meets it once x passes 21.5 and
        // Attack once x passes 26.5, hence the parry by 26 and the attack by 28.
        foreach (var (type, center, size) in new[] { (RoleColliderCheck.ColliderType.Get, 0f, 1f), (RoleColliderCheck.ColliderType.Find, 4f, 8f), (RoleColliderCheck.ColliderType.Attack, 1.5f, 3f) })
        {
            BoxCollider box = Child(role.gameObject, type.ToString()).AddComponent<BoxCollider>();
            box.center = new Vector3(center, 0, 0);
            box.size = new Vector3(size, 1, 1);
            box.gameObject.AddComponent<RoleColliderCheck>().colliderType = type;
        }
        // Shared by the tagged fire at 10 and the untagged one at 40.
        Action<GameObject> fireBuild = go =>
        {
            Effect(go);
            FireObs obs = go.AddComponent<FireObs>();
            // Hurt from MonsterData row 4: Att 2.
            obs.itemDataId = 1;
            obs.propertyId = 4;
        };
        FireObs fire = OnRoad<FireObs>("Fire", 10, fireBuild);
        FlyCutterObs cutter = OnRoad<FlyCutterObs>("FlyCutter", 14, go => go.AddComponent<FlyCutterObs>().hurt = 3);
        BloodProp blood = OnRoad<BloodProp>("Blood", 20, go => go.AddComponent<BloodProp>());
        MonsterObs mons = OnRoad<MonsterObs>("Monster", 30, go =>
        {
            go.AddComponent<MonsterObs>();
            Child(go, "Model").AddComponent<MonsterAnimator>();
            Child(go, "Model/mesh").AddComponent<Animator>();
        });
        FireObs untagged = OnRoad<FireObs>("Fire", 40, fireBuild, false);
        HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        float hp = GameInfo.Instance.RoleInfo.CurHp;

        // By x 5, Find has met the fire at 10 (once x passes 1.5) and started its effect; Get
        // meets it between x 9 and 11, costing 2 health.
        RunTo(role, 5, touching);
        Assert.True(fire.firePs.isPlaying);
        Assert.Equal(hp, GameInfo.Instance.RoleInfo.CurHp);
        RunTo(role, 12, touching);
        Assert.Equal(hp - 2, GameInfo.Instance.RoleInfo.CurHp);

        // Still in the hurt shield: the cutter is knocked away.
        RunTo(role, 16, touching);
        Assert.Equal(hp - 2, GameInfo.Instance.RoleInfo.CurHp);
        Assert.True(cutter.transform.position.y > 0.5f);

        // The blood item at 20 restores one health and is hidden.
        RunTo(role, 21, touching);
        Assert.Equal(hp - 1, GameInfo.Instance.RoleInfo.CurHp);
        Assert.False(blood.gameObject.activeSelf);

        Animator anim = mons.transform.Find("Model/mesh").GetComponent<Animator>();
        RunTo(role, 26, touching);
        Assert.True(anim.GetBool("ParryTrigger"));
        Assert.False(anim.GetBool("AttackTrigger"));
        RunTo(role, 28, touching);
        Assert.True(anim.GetBool("AttackTrigger"));

        // The untagged fire at 40 is never found, so its effect stays stopped and health is
        // unchanged.
        RunTo(role, 45, touching);
        Assert.True(untagged.firePs.isStopped);
        Assert.Equal(hp - 1, GameInfo.Instance.RoleInfo.CurHp);
    }

    private static float Signed(float angle)
    {
        // Maps eulerAngles from 0 to 360 into -180 to 180, so 335 reads as -25.
        return angle > 180 ? angle - 360 : angle;
    }
}
