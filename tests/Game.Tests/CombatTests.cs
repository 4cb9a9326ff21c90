// Area K: monster AI, skill target shapes, the grail speaker, the air wave and the image effects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ExitGames.Client.Photon;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact drives the game through World and Driver ticks and then checks the visible result. The
/// helpers Enter, Monster and Player share one entered copy and the static spare queue. A test
/// therefore calls Enter before it takes monsters, and takes no more monsters than the copy placed.
/// </summary>
public class CombatTests
{
    // Clips: 0 stand, 1 move, 2 run, 3 attack, 4 hurt, 5 die, 6-8 skill wind-up, hold, tail, 9 goblin warn, 10 sleep, 11 wake.
    static PlayerAnimation.AniSet Clip(float length, params string[] events)
    {
        return new PlayerAnimation.AniSet
        {
            fLength = length,
            bLoop = events.Length == 0,
            m_Events = events.Select(e => e.Split('@')).Select(p => new PlayerAnimation.AniEvent { functionName = p[0], time = float.Parse(p[1], CultureInfo.InvariantCulture) }).ToArray(),
        };
    }

    /// <summary>The monsters of copy 1001 as the copy's entry places them, put aside until a test takes one.</summary>
    static readonly Queue<MonsterAI> s_Spare = new Queue<MonsterAI>();

    /// <summary>
    /// Enters copy 1001 fresh only when no region exists yet or the hero is back in the city.
    /// Otherwise it leaves the current copy and its spare queue as they are, so several Monster and
    /// Player calls in one test share one copy.
    /// </summary>
    static void Enter()
    {
        // A loaded region with the hero outside the city means the copy is already entered.
        // Returning here keeps the monsters already taken, and those still queued, in place.
        if (RegionManager.Instance != null && !Hero.MyHero.InCity)
        {
            return;
        }
        CopyManager.MyCopyManager.m_bIsInChallenge = false;
        CopyManager.MyCopyManager.EnterCopy(1001);
        // A fresh copy replaces the old monsters, so spares left from a previous copy are dropped
        // before the new ones are queued.
        s_Spare.Clear();
        // The loop runs while the id has a monster or nothing is queued yet. It passes over empty
        // leading ids, then stops at the first gap after a monster. With monsters at ids 1, 2 and
        // 3, it queues three and stops at id 4.
        for (int id = 1; RegionManager.Instance.GetMonster(id) != null || s_Spare.Count == 0; id++)
        {
            MonsterAI placed = RegionManager.Instance.GetMonster(id);
            if (placed != null)
            {
                // A spare is deactivated so its AI does not act until Monster has set it up and
                // reactivates it.
                placed.gameObject.SetActive(false);
                s_Spare.Enqueue(placed);
            }
        }
        // The hero is parked at z -100, far beyond the 7-unit view range that Monster gives, so no
        // monster reacts to him until a test moves him.
        Hero.MyHero.heroObj.transform.position = new Vector3(0, 0, -100);
    }

    /// <summary>A placed monster moved to pos, with the clips of the tests' art and the defaults of its AI.</summary>
    static MonsterAI Monster(Vector3 pos, Action<MonsterAI> setup = null)
    {
        // Enter runs first so the queue is filled. Dequeue throws once a test has taken every
        // monster the copy placed.
        Enter();
        MonsterAI ai = s_Spare.Dequeue();
        ai.transform.position = pos;
        // Twelve clips follow the index key above. For example, the attack clip (3) fires
        // AttackTarget at 0.3 and AttackAniEnd at 0.5, and clip 7 fires HitEffect at 0.1.
        ai.GetComponent<PlayerAnimation>().AniSets = new[]
        {
            Clip(1), Clip(1), Clip(1), Clip(0.6f, "AttackTarget@0.3", "AttackAniEnd@0.5"), Clip(0.5f, "HurtedAniEnd@0.4"),
            Clip(1, "DieAniEnd@0.9"), Clip(0.3f, "SkillAni0End@0.2"), Clip(1f, "HitEffect@0.1"), Clip(0.3f, "AttackAniEnd@0.2"),
            Clip(1), Clip(1), Clip(0.3f, "ActiveAniEnd@0.2"),
        };
        // Each clip is named by its index, so Clip(MonsterAI) can turn the enabled Animation state
        // back into a number; "3" is the attack clip.
        PlayerAnimation.AniSet[] sets = ai.GetComponent<PlayerAnimation>().AniSets;
        for (int i = 0; i < sets.Length; i++)
        {
            sets[i].m_AniName = i.ToString();
        }
        // Clip(MonsterAI) reads the Animation found among the children, so one is added when the
        // monster has none.
        if (ai.GetComponentInChildren<Animation>() == null)
        {
            ai.gameObject.AddComponent<Animation>();
        }
        // Health is fixed at 100 with no dodge and no defences, so the damage in the asserts comes
        // out exact. For example, one 10-point hit takes health from 100 to 90.
        Health h = ai.GetComponent<Health>();
        h.maxHealth = 100;
        h.MonsterLevel = 1;
        h.m_Dodge = 0;
        h.m_DefPhysic = h.m_DefCold = h.m_DefFire = h.m_DefLight = h.m_DefPoison = 0f;
        ai.maxMp = 999; ai.m_AttackPow = 1f;
        // These AI defaults underlie the tests' numbers. A view of 7 sees a hero 6 away. The
        // attack range of 1 decides when a chase turns into an attack. The walk speed of 2.2 is
        // the agent speed the buff test expects, and zero cooldowns let patrols and attacks start
        // at once.
        ai.m_AiType = MstAiType.Ai_ActiveAttack;
        // Clips 9, 10 and 11 serve as the goblin warning, the sleep and the wake clips.
        ai.m_AniIdGeBuLinIdle = 9; ai.m_AniIdSleep = 10; ai.m_AniIdActive = 11;
        ai.m_ViewRang = 7f; ai.m_PatrolRange = 20; ai.m_AttackRange = 1f; ai.m_walkSpeed = 2.2f; ai.m_runSpeed = 4.4f;
        ai.m_IsCallSupport = false;
        ai.m_PatrolCD = ai.m_PatrolRandCD = ai.m_AttackInterval = ai.m_AttackRandInterval = 0f;
        ai.HitRate = 0;
        // The born point is the placed x and z, which is where the chase test expects the monster
        // to walk home to.
        ai.m_PosBorn = new Vector2(pos.x, pos.z);
        // Setup runs while the monster is still inactive. Its changes are therefore in place when
        // enabling runs, which is how K1 sees health reset from 5 to 100.
        setup?.Invoke(ai);
        ai.gameObject.SetActive(true);
        return ai;
    }

    /// <summary>The hero as the copy's entry places him, moved to pos.</summary>
    static PlayerController Player(Vector3 pos)
    {
        // One World tick follows the move, before the caller places any monster.
        Enter();
        PlayerController pc = Hero.MyHero.m_Controller;
        pc.transform.position = pos;
        World.Tick();
        return pc;
    }

    /// <summary>The index of the clip that the monster's Animation plays, -1 for none.</summary>
    static int Clip(MonsterAI ai)
    {
        // Array.FindIndex returns the first clip whose named Animation state is enabled, and -1
        // when none is playing.
        Animation anim = ai.GetComponentInChildren<Animation>();
        return Array.FindIndex(ai.GetComponent<PlayerAnimation>().AniSets, s => anim[s.m_AniName].enabled);
    }

    [Fact] // K1 (MonsterAI.cs:727)
    public void EnablingResetsTheMonsterAndRunsEachUpdateOncePerPeriod()
    {
        World.Boot();
        Enter();
        MeshRenderer body = new GameObject("body").AddComponent<MeshRenderer>();
        // Health is set to 5 during setup; the assert below shows that enabling puts it back to
        // the maximum of 100.
        MonsterAI ai = Monster(Vector3.zero, m => { m.m_BodyRenders = new Renderer[] { body }; m.m_CanPatrol = false; m.GetComponent<Health>().health = 5; });
        NavMeshAgent agent = ai.GetComponent<NavMeshAgent>();
        Assert.Equal(MstAiAction.AiAct_Idle, ai.GetAiAction());
        Assert.Equal(100, ai.GetComponent<Health>().health);
        // Enabling also sets the agent's stopping distance, acceleration and turn speed to these
        // values.
        Assert.Equal(new[] { 0.2f, 8f, 360f }, new[] { agent.stoppingDistance, agent.acceleration, agent.angularSpeed });
        ai.BeginDisappear();
        // The fade lowers the body's alpha until it passes below 0.7 within 60 ticks. Three more
        // ticks must then leave it held at 0.6.
        Assert.True(Driver.TickUntil(() => body.material.color.a < 0.7f, 60, 0));
        World.Tick(3);
        Assert.Equal(0.6f, body.material.color.a, 3);
        ai.gameObject.SetActive(false);
        // Deactivating the monster turns its NavMeshAgent off.
        Assert.False(agent.enabled);
    }

    [Fact] // K3 patrol (MonsterAI.cs:1933), stand attack
    public void PatrolWalksItsWaypointsOrARingAndASleeperWakesToAttackWithoutMoving()
    {
        World.Boot();
        Enter();
        // The hero stands 0.8 from the sleeper, inside its attack range of 1.
        PlayerController hero = Player(new Vector3(-50, 0, 0.8f));
        MonsterAI sleeper = Monster(new Vector3(-50, 0, 0), m => m.m_Sleepby = true);
        // A sleeper starts on clip 10.
        Assert.Equal(10, Clip(sleeper));
        Vector3[] points = { new Vector3(2, 0, 0), new Vector3(2, 0, 2), new Vector3(0, 0, 2) };
        // With three waypoints, the expected order below is 0, 1, 2, 1: the walker turns back
        // along the list instead of wrapping to the first point.
        MonsterAI walker = Monster(Vector3.zero, m => m.m_PatrolPosList = points);
        // The rover has no waypoint list. The assert below expects its destination to lie between
        // 10 and 20 from its born point (50, 50), where its patrol range is 20.
        MonsterAI rover = Monster(new Vector3(50, 0, 50));
        NavMeshAgent agent = walker.GetComponent<NavMeshAgent>();
        var seen = new List<Vector3>();
        bool woke = false;
        // The loop runs until four destinations are seen or 400 ticks pass. A destination counts
        // only while the agent has a path and the value differs from the last one recorded.
        for (int i = 0; i < 400 && seen.Count < 4; i++)
        {
            World.Tick();
            // The wake clip can be brief, so it is latched with |= on any tick where it plays.
            woke |= Clip(sleeper) == 11;
            if (agent.hasPath && (seen.Count == 0 || seen[seen.Count - 1] != agent.destination))
            {
                seen.Add(agent.destination);
            }
        }
        Assert.Equal(new[] { points[0], points[1], points[2], points[1] }, seen);
        Assert.Equal(MstAiAction.AiAct_Patrol, walker.GetAiAction());
        Vector3 d = rover.GetComponent<NavMeshAgent>().destination;
        Assert.InRange(Vector2.Distance(new Vector2(d.x, d.z), new Vector2(50, 50)), 9.99f, 20.01f);
        Assert.True(woke);
        Assert.Equal(MstAiAction.AiAct_StandAttack, sleeper.GetAiAction());
        Assert.True(Driver.TickUntil(() => hero.m_MainHealth.health < 100, 100, 0));
        // The sleeper hurts the hero without leaving its place.
        Assert.Equal(new Vector3(-50, 0, 0), sleeper.transform.position);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact] // K2 chase, call allies, go home; K3 chase, basic attack, move
    public void MonsterChasesAPlayerInViewCallsAlliesHitsAndGoesHomeWhenHeDies()
    {
        World.Boot();
        Enter();
        // The hero is 6 from the monster, inside its view of 7.
        PlayerController hero = Player(new Vector3(6, 0, 0));
        MonsterAI ai = Monster(Vector3.zero, m => m.m_IsCallSupport = true);
        // With a view of 1, the ally at x -4 cannot see the hero 10 away itself. Taking the hero
        // as its target below therefore comes from the first monster's call for support.
        MonsterAI ally = Monster(new Vector3(-4, 0, 0), m => m.m_ViewRang = 1f);
        Assert.True(Driver.TickUntil(() => ai.GetAiAction() == MstAiAction.AiAct_FollowAttack, 100, 0));
        Assert.Same(hero.transform, ally.GetTarget());
        Assert.Equal(MstAiAction.AiAct_FollowAttack, ally.GetAiAction());
        Assert.True(Driver.TickUntil(() => hero.m_MainHealth.health < 100, 300, 0));
        Assert.Equal(MstAiAction.AiAct_Attack, ai.GetAiAction());
        // A monster in its attack state stands within its range of 1; 0.01 is allowed for
        // rounding.
        Assert.InRange(Vector3.Distance(ai.transform.position, hero.transform.position), 0f, 1.01f);
        // The hero's HP value follows the damage dealt to his controller's health.
        Assert.Equal(hero.m_MainHealth.health, Hero.MyHero.HP);
        hero.m_MainHealth.health = 0;
        // Both monsters are told of the death, since each had the hero as its target.
        ai.OnTargetDie(hero.m_MainHealth);
        ally.OnTargetDie(hero.m_MainHealth);
        Assert.True(Driver.TickUntil(() => ai.GetAiAction() == MstAiAction.AiAct_LoseTarget, 50, 0));
        Assert.Null(ai.GetTarget());
        // TickUntil returning false here means the monster keeps LoseTarget for all 400 ticks.
        Assert.False(Driver.TickUntil(() => ai.GetAiAction() != MstAiAction.AiAct_LoseTarget, 400, 0));
        Assert.True(Driver.TickUntil(() => ai.GetAiAction() == MstAiAction.AiAct_MoveTo, 150, 0));
        // After the wait, the monster heads back to its born point at the origin and resumes
        // patrolling within 0.25 of it.
        Assert.Equal(Vector3.zero, ai.GetComponent<NavMeshAgent>().destination);
        Assert.True(Driver.TickUntil(() => ai.GetAiAction() == MstAiAction.AiAct_Patrol, 150, 0));
        Assert.InRange(ai.transform.position.magnitude, 0f, 0.25f);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact] // K2 flee, follow
    public void StruckGoblinFleesThenWarnsAndAPetFollowsItsMaster()
    {
        World.Boot();
        Enter();
        PlayerController hero = Player(new Vector3(20, 0, 0));
        Transform slot = new GameObject("slot").transform;
        slot.position = new Vector3(20, 0, 2);
        // The pet's follow slot stands 2 units ahead of the hero in z.
        hero.PetPosition = new[] { slot };
        MonsterAI goblin = Monster(Vector3.zero, m => { m.m_AiType = MstAiType.Ai_GeBuLin; m.m_GeBuLinDieCountTime = 0.5f; m.HurtAniPercent = -1; });
        MonsterAI pet = Monster(new Vector3(26, 0, 0), m => { m.m_bIsPet = true; m.m_Master = hero; m.m_CanPatrol = false; m.gameObject.layer = 0; });
        // Sixty ticks pass before the strike.
        World.Tick(60);
        Health h = goblin.GetComponent<Health>();
        h.m_Attacker = hero.gameObject;
        // The goblin turns to RunAway at once on the hit, and within 10 ticks it stops patrolling.
        h.OnDamage(10, Vector3.forward, 0, 2, 0, 0, 0);
        Vector3 struck = goblin.transform.position;
        Assert.Equal(MstAiAction.AiAct_RunAway, goblin.GetAiAction());
        Assert.True(Driver.TickUntil(() => !goblin.m_CanPatrol, 10, 0));
        Vector3 to = goblin.GetComponent<NavMeshAgent>().destination - struck;
        // The flee point must lie within 4.3 of the point one unit along x and z from where the
        // goblin was struck.
        Assert.InRange(new Vector2(to.x - 1, to.z - 1).magnitude, 0f, 4.3f);
        Assert.True(Driver.TickUntil(() => goblin.GetAiAction() == MstAiAction.AiAct_LoseTarget, 150, 0));
        // Having lost its target, the goblin then plays its warning clip 9.
        Assert.True(Driver.TickUntil(() => Clip(goblin) == 9, 40, 0));
        // The pet walks to within 0.5 of its slot and then idles.
        Assert.True(Driver.TickUntil(() => Vector3.Distance(pet.transform.position, slot.position) < 0.5f, 200, 0));
        Assert.True(Driver.TickUntil(() => pet.GetAiAction() == MstAiAction.AiAct_Idle, 10, 0));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact] // K4 a hit on the monster; the monster's own hit: dodge, critical, only the local hero, bullet
    public void AHitHurtsKnocksBackFaintsAndRetargetsAndTheMonstersOwnAreDodgedCriticalSparedOrShot()
    {
        World.Boot();
        Enter();
        // Two attackers stand 5 behind and 5 ahead of the monster, both inside its attack range of
        // 10.
        var a = new GameObject("a", typeof(Health));
        a.transform.position = new Vector3(0, 0, -5);
        var b = new GameObject("b", typeof(Health));
        b.transform.position = new Vector3(0, 0, 5);
        // The single skill's id, 77, is what the bullet fired later must carry.
        MonsterAI ai = Monster(Vector3.zero, m => { m.m_CanPatrol = false; m.m_AttackRange = 10; m.HurtAniPercent = -1; m.m_AniIdAttack = -1; m.m_Skills = new[] { new MonsterSkill { m_SkId = 77 } }; });
        World.Tick(55);
        Health mh = ai.GetComponent<Health>();
        mh.m_Attacker = a;
        // This first hit takes 10 health, spawns a hit_normal effect and makes attacker a the
        // target. Thirty ticks later the monster has been pushed 0.9 along x.
        mh.OnDamage(10, Vector3.right, 1, 2, 1.2f, 0, 0);
        Assert.Equal(90, mh.health);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AutoDestroy>(), e => e.name == "hit_normal(Clone)");
        Assert.Same(a.transform, ai.GetTarget());
        World.Tick(30);
        Assert.Equal(0.9f, ai.transform.position.x, 3);
        mh.m_Attacker = b;
        // A hit whose sixth argument is 1 makes the monster play the hurt clip 4 and switch its
        // target to the striker, b.
        mh.OnDamage(10, Vector3.right, 0, 2, 0, 1f, 0);
        Assert.Equal(4, Clip(ai));
        Assert.Same(b.transform, ai.GetTarget());
        mh.m_Attacker = a;
        // This later hit from a leaves b as the target. Three hits of 10 leave 70 health.
        mh.OnDamage(10, Vector3.right, 0, 2, 0, 0, 0);
        Assert.Same(b.transform, ai.GetTarget());
        Assert.Equal(70, mh.health);

        // This Health is marked as a player but is not the local hero; the assert below shows the
        // monster's hit leaves it at 100.
        var other = new GameObject("other", typeof(Health)).GetComponent<Health>();
        other.m_IsPlayer = true;
        PlayerController hero = Player(new Vector3(0.9f, 0, 1));
        Health h = hero.m_MainHealth;
        var shot = new GameObject("shot");
        // The bullet template is kept inactive.
        shot.SetActive(false);
        ai.FollowAttack(hero.transform);
        // A dodge of 10000 means no damage: the last damage is 0 and the attack type is 1.
        h.m_Dodge = 10000;
        ai.AttackTarget();
        Assert.Equal(new[] { 100, 0, 1 }, new[] { h.health, h.m_LastDamage, h.m_LastAttackType });
        h.m_Dodge = 0;
        // HitRate 10000 gives type 3, and HitRate -1 gives type 2. Each lands one point of damage
        // (attack power 1), so health goes 100, 99, 98.
        ai.HitRate = 10000;
        ai.AttackTarget();
        Assert.Equal(new[] { 99, 3 }, new[] { h.health, h.m_LastAttackType });
        ai.HitRate = -1;
        ai.AttackTarget();
        Assert.Equal(new[] { 98, 2 }, new[] { h.health, h.m_LastAttackType });
        ai.FollowAttack(other.transform);
        ai.AttackTarget();
        Assert.Equal(100, other.health);
        ai.FollowAttack(hero.transform);
        // With shooting on, one attack makes a single SimpleBullet. It flies at the hero, is not a
        // player bullet, carries skill 77 from the first skill and names the monster as its
        // shooter.
        ai.m_AttackShoot = true;
        ai.m_BulletPre = shot;
        ai.m_BulletPos = ai.transform;
        ai.AttackTarget();
        SimpleBullet bullet = UnityEngine.Object.FindObjectsOfType<SimpleBullet>().Single();
        Assert.Same(hero.transform, bullet.Target);
        Assert.False(bullet.IsPlayerBullet);
        Assert.Equal(77, bullet.m_curSkillID);
        Assert.Same(ai.gameObject, bullet.m_Shooter);
    }

    [Fact] // K5
    public void AKillingHitEndsTheMonsterReportsTheKillAndRecallsAPet()
    {
        World.Boot();
        Enter();
        PlayerController hero = Player(new Vector3(0, 0, -30));
        Hero.MyHero.myRoleData.currMission = 1001;
        MissionLogic_Agent.instance = new MissionLogic_Agent();
        for (int i = 0; i < 4; i++)
        {
            MissionLogic_Agent.instance.MissionActive(1001, ActiveSource.Source_Monster, new[] { 2001 });
        }
        int done = 0;
        // Mission changes are counted, and exactly one is expected from the kill.
        Hero.HeroEvent onDone = () => done++;
        Hero.onMissionChanged += onDone;
        MeshRenderer body = new GameObject("body").AddComponent<MeshRenderer>();
        MonsterAI ai = Monster(Vector3.zero, m =>
        {
            // The monster's type 2001 is the one the active mission lists. The dying push and the
            // body renderer are checked after the kill.
            m.m_MonsterType = 2001; m.m_DieMoveSpeed = 10; m.m_DieMoveMaxForce = 3; m.m_BodyRenders = new Renderer[] { body }; m.m_CanPatrol = false; m.m_nMonsterID = 3;
        });
        MonsterAI pet = Monster(new Vector3(0, 0, -20), m => { m.m_bIsPet = true; m.m_Master = hero; m.m_CanPatrol = false; m.m_nMonsterID = 4; m.m_MonsterType = 2002; });
        hero.PetOutside = new PetAI { m_Master = hero, PetObj = pet.gameObject, m_Ai = pet };
        // Both monsters are registered under ids 3 and 4, so their removal from the region can be
        // checked.
        RegionManager.Instance.AddMonster(3, ai);
        RegionManager.Instance.AddMonster(4, pet);
        hero.Target = ai.gameObject;
        bool? back = null;
        // The pet-back callback is swapped for a recorder. It is restored before its result is
        // asserted, so the original is back even if that assert fails.
        var saved = PetManager.MyPetManager.onPetBack;
        PetManager.MyPetManager.onPetBack = v => back = v;
        int died = 0;
        Health h = ai.GetComponent<Health>();
        h.OnDie += x => died++;
        World.Tick(55);
        var attacker = new GameObject("attacker");
        attacker.transform.position = new Vector3(-1, 0, 0);
        h.m_Attacker = attacker;
        // 500 damage exceeds the 100 health; OnDie must fire exactly once.
        h.OnDamage(500, Vector3.right, 0, 2, 0, 0, 0);
        pet.GetComponent<Health>().OnDamage(500, Vector3.right, 0, 2, 0, 0, 0);
        Assert.Equal(1, died);
        // The dead monster's collider goes off within 10 ticks, and it plays the die clip 5.
        Assert.True(Driver.TickUntil(() => !ai.collider.enabled, 10, 0));
        Assert.Equal(5, Clip(ai));
        Assert.Null(RegionManager.Instance.GetMonster(3));
        Assert.Null(hero.Target);
        Hero.onMissionChanged -= onDone;
        Assert.Equal(1, done);
        World.Tick(20);
        // Twenty ticks after death, the body has slid to x 6, away from the attacker standing at x
        // -1.
        Assert.Equal(6f, ai.transform.position.x, 3);
        // ai == null uses Unity's equality, which holds once the object is destroyed. By then the
        // body has faded to alpha 0.
        Assert.True(Driver.TickUntil(() => ai == null, 150, 0));
        Assert.Equal(0f, body.material.color.a);
        PetManager.MyPetManager.onPetBack = saved;
        Assert.True(back);
        Assert.Null(hero.PetOutside);
        Assert.Null(RegionManager.Instance.GetMonster(4));
        // Recalling the pet leaves PetCD 40 seconds ahead of PetTime.
        Assert.Equal(40f, hero.PetCD - hero.PetTime, 3);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact] // K4, K5 from the start: a strike out of reach walks the hero to his target first, so every monster of copy 1001, its standing wolf too, falls to his strikes; the copy is left once the last drop is in the bag, and the target panel goes with it
    public void AStrikeOutOfReachWalksTheHeroToHisTargetSoTheCopyIsCleared()
    {
        using GameServerStandIn server = World.Online("""{ "op": 85, "events": [{ "code": 84, "params": { "0": 1001 } }] },""" + DropRules);
        Hero.MyHero.AttrData.baseAttr[AttrForUI.UI_ATTACK_POWER] = 150;
        World.Click("MainFrame/btn_MutiPlayerFuben");
        World.Until(() => !Hero.MyHero.InCity, "copy 1001 not entered");
        PlayerController hero = Hero.MyHero.m_Controller;
        // Every monster the copy placed is collected once the hero is outside the city.
        Health[] monsters = UnityEngine.Object.FindObjectsOfType<MonsterAI>().Select(m => m.GetComponent<Health>()).ToArray();
        Assert.Contains(monsters, h => h.GetComponent<MonsterAI>().m_AiType == MstAiType.Ai_NoReaction);
        // Space strikes and picks a target. The target must be at full health until the hero has
        // walked from the start point and hit it.
        World.Key(KeyCode.Space);
        Health target = hero.Target.GetComponent<Health>();
        Assert.Equal(target.maxHealth, target.health);
        Assert.True(Driver.TickUntil(() => target.health < target.maxHealth, 100, 0));
        Assert.NotEqual(GameSceneManager.StartPoint, hero.transform.position);
        Assert.True(World.Main.target.go_Root.activeSelf);
        // Space is pressed again each tick until every collected monster is dead, within 1500
        // ticks.
        Assert.True(Driver.TickUntil(() => { Driver.PressKey(KeyCode.Space); return monsters.All(h => h.IsDead); }, 1500, 0));
        // Clearing the copy sends request 102 with copy 1001. One GET_ITEM event is expected per
        // monster before the city is reached again.
        Assert.Equal(1001, World.Request(server, 102).Get(0));
        World.Until(() => Hero.MyHero.InCity, "the cleared copy was not left");
        Assert.Equal(monsters.Length, server.Requests.Count(r => r.Kind == RequestKind.Event && r.Code == NetEventCode.GET_ITEM));
        World.Tick(20);
        // Twenty ticks later no drop is left under DropFunction, and the target panel is hidden.
        Assert.Null(DropFunction.instance.GetComponentInChildren<DropItemInfo>());
        Assert.False(World.Main.target.go_Root.activeSelf);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact] // K6; K3 weighted skill
    public void SkillClipsWindUpHoldAndEndWithTheirBulletAndHitEffectUnderTheTargetMarker()
    {
        World.Boot();
        Enter();
        PlayerController hero = Player(new Vector3(0, 0, 1));
        new GameObject("effects").AddComponent<SceneEffectRoot>();
        var sword = new GameObject("sword");
        var spark = new GameObject("spark");
        var head = new GameObject("touding2");
        MonsterAI ai = Monster(Vector3.zero, m =>
        {
            // The sword, the spark and the marker are parented to the monster before it is
            // enabled.
            sword.transform.parent = spark.transform.parent = head.transform.parent = m.transform;
            sword.SetActive(false);
            spark.SetActive(false);
            // One skill with wind-up 6, hold 7 and tail 8, a type-2 bullet (the sword) and a hold
            // of 0.5. Its hit effect id 2 matches the m_HitEffect entry whose object is the spark.
            m.m_Skills = new[] { new MonsterSkill { m_Rate = 100, m_AniId0 = 6, m_AniId1 = 7, m_AniId2 = 8, m_BulletType = 2, m_Bullet = sword, m_HoldTime = 0.5f, nHitEffectId = 2 } };
            m.m_HitEffect = new[] { new KeyParticleInfo { m_nId = 2, m_IsObj = true, m_preEffect = spark } };
        });
        hero.Target = ai.gameObject;
        // The wind-up clip 6 must start within 150 ticks and give way to the hold clip 7, which
        // shows the sword. The HitEffect event of clip 7 then turns on the spark.
        Assert.True(Driver.TickUntil(() => Clip(ai) == 6, 150, 0));
        Assert.True(Driver.TickUntil(() => Clip(ai) == 7, 20, 0));
        Assert.True(sword.activeSelf);
        Assert.True(Driver.TickUntil(() => spark.activeSelf, 10, 0));
        // The hold clip stays on for at least 15 ticks before the tail clip 8 hides the sword.
        Assert.False(Driver.TickUntil(() => Clip(ai) != 7, 15, 0));
        Assert.True(Driver.TickUntil(() => Clip(ai) == 8, 15, 0));
        Assert.False(sword.activeSelf);
        Assert.True(Driver.TickUntil(() => Clip(ai) != 8, 20, 0));
        // One effect ends up under SceneEffectRoot, at local z 0.
        Assert.Equal(1, SceneEffectRoot.Instance.transform.childCount);
        Assert.Equal(0f, SceneEffectRoot.Instance.transform.GetChild(0).localPosition.z);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact] // K7 (MonsterAI.cs:3342: a copy walks the patrol point it is sent); K4 drop request
    public void MasterMonsterRaisesItsChangesCopiesApplyThemAndAHitAsksForOneDrop()
    {
        // The server is stopped in finally rather than by using, because cleanup also has to reset
        // the scene type, reboot and drain the queued events.
        GameServerStandIn server = World.Online();
        try
        {
            // The multiplayer-copy scene type is set for this test, and reset in finally.
            MultiplayManager.Instance.m_SceneType = SCENETYPE.SCENETYPE_MULTI_COPY;
            CopyManager.MyCopyManager.m_bIsInChallenge = false;
            PlayerController hero = Player(new Vector3(0, 0, 30));
            hero.mRoleData.nPlayerId = 1;
            // The master and its copy share monster id 5. Only the copy is registered under that
            // id, so events replayed for 5 reach the copy.
            MonsterAI master = Monster(Vector3.zero, m => { m.SetMasterMonster(true, 5); m.m_GeBuLinCanDropTime = 1; m.m_GeBuLinDropId = 7; m.m_MonsterType = 2001; });
            MonsterAI copy = Monster(new Vector3(0, 0, 60), m => m.SetMasterMonster(false, 5));
            RegionManager.Instance.AddMonster(5, copy);
            // Each step below waits for its event to reach the server before the next step runs.
            World.Raised(server, NetEventType.LOGIC_MONSTER_PATROL_CHANGE);
            // The hero is placed 0.5 from the master, inside its attack range of 1.
            hero.transform.position = master.transform.position + new Vector3(0, 0, 0.5f);
            World.Raised(server, NetEventType.LOGIC_MONSTER_ANI_ACT_CHANGE);
            // A move with stopping distance 0.5, followed by a stop, must show up on the copy as
            // destination (8, 0, 8) and stopping distance 0.5.
            master.MonsterMoveTo(new Vector3(8, 0, 8), 0.5f);
            master.NavAgent_Stop(true);
            World.Raised(server, NetEventType.LOGIC_SERVER_NAVAGENT_STOP);

            var codes = new List<byte>();
            // Every event coded 150 to 156 that was sent for monster 5 is replayed in order
            // through NetLogic, wrapped under parameter 245. The copy is checked after each
            // replay.
            foreach (ReceivedRequest r in server.Requests.Where(r => r.Kind == RequestKind.Event && r.Code >= 150 && r.Code <= 156).ToList())
            {
                Assert.Equal((short)5, r.Data[(byte)ParameterCode.monsterId]);
                NetLogic.Instance.OnServerEvent(new EventData { Code = r.Code, Parameters = World.D(245, r.Data) });
                // Repeats of the same code in a row are collapsed, so codes records only the
                // changes.
                if (codes.Count == 0 || codes[codes.Count - 1] != r.Code)
                {
                    codes.Add(r.Code);
                }
                if (r.Code == NetEventType.LOGIC_SERVER_MONSTER_AI_CHANGE)
                {
                    Assert.Equal((MstAiAction)(byte)r.Data[(byte)ParameterCode.nowAI], copy.GetAiAction());
                }
                if (r.Code == NetEventType.LOGIC_MONSTER_ANI_ACT_CHANGE)
                {
                    Assert.Equal(3, Clip(copy));
                }
                if (r.Code == NetEventType.LOGIC_SERVER_CHANGE_TARGET)
                {
                    Assert.Same(hero.transform, copy.GetTarget());
                }
                if (r.Code == NetEventType.LOGIC_MONSTER_PATROL_CHANGE)
                {
                    float[] point = (float[])r.Data[(byte)ParameterCode.patrol_new_pos];
                    Assert.Equal(new Vector3(point[0], 0, point[1]), copy.GetComponent<NavMeshAgent>().destination);
                }
            }
            Assert.Equal(new byte[] { 151, 152, 151, 155, 151, 155, 150, 154, 151, 153 }, codes);
            NavMeshAgent agent = copy.GetComponent<NavMeshAgent>();
            Assert.Equal(new Vector3(8, 0, 8), agent.destination);
            Assert.Equal(0.5f, agent.stoppingDistance);
            // After the stop, the copy plays clip 0 and does not move on the next tick.
            Assert.Equal(0, Clip(copy));
            Vector3 stoppedAt = copy.transform.position;
            World.Tick();
            Assert.Equal(stoppedAt, copy.transform.position);

            Health h = master.GetComponent<Health>();
            h.m_Attacker = hero.gameObject;
            // Two hits from the hero must produce exactly one drop request. It carries drop id 7
            // and monster type 2001 under keys 100 and 85, and is checked again after 20 more
            // ticks.
            h.OnDamage(1, Vector3.forward, 0, 2, 0, 0, 0);
            h.OnDamage(1, Vector3.forward, 0, 2, 0, 0, 0);
            ReceivedRequest drop = World.Raised(server, NetEventCode.ASK_DROP_ITEM);
            Assert.Equal(new object[] { 7, 2001 }, new[] { drop.Get(100), drop.Get(85) });
            World.Tick(20);
            Assert.Single(server.Requests, r => r.Kind == RequestKind.Event && r.Code == NetEventCode.ASK_DROP_ITEM);
        }
        finally
        {
            server.Stop();
            MultiplayManager.Instance.m_SceneType = SCENETYPE.SCENETYPE_MAIN;
            World.Boot();
        Enter();
            RaiseEventData left;
            do
            {
                // DeRaiseData is repeated until it yields null, so no queued event is left for
                // later tests.
                EventDataQueue.Instance.DeRaiseData(out left);
            }
            while (left != null);
        }
    }

    /// <summary>A monster's drop answered with item 1005 at x 0.5, z 32; its pickup answered with the item (UID 601).</summary>
    const string DropRules = """
        { "event": 134, "events": [{ "code": 134, "params": { "245": { "hashtable": [
            [{ "byte": 100 }, { "hashtable": [[{ "int": 0 }, { "hashtable": [[{ "byte": 1 }, { "int": 1005 }]] }]] }],
            [{ "byte": 82 }, { "float[]": [0.5, 32] }], [{ "byte": 101 }, { "int": 0 }], [{ "byte": 102 }, { "int": 0 }] ] } } }] },
        { "event": 135, "events": [{ "code": 135, "params": { "200": { "object[]": [
            { "hashtable": [[{ "byte": 0 }, { "int": 601 }], [{ "byte": 3 }, { "int": 1005 }]] } ] } } }] }
        """;

    [Fact] // K4 the drop's answer: laid where the monster fell, picked up once it has landed and the hero is near
    public void AKillsDropLiesWhereTheMonsterFellUntilTheHeroComesToPickItUpIntoHisBag()
    {
        using GameServerStandIn server = World.Online(DropRules);
        PlayerController hero = Player(new Vector3(0, 0, 40));
        // The monster falls at x 0.5, z 32, the spot where DropRules places the drop.
        Health h = Monster(new Vector3(0.5f, 0, 32), m => m.m_CanPatrol = false).GetComponent<Health>();
        h.m_Attacker = hero.gameObject;
        h.OnDamage(500, Vector3.forward, 0, 2, 0, 0, 0);
        DropItemInfo drop = null;
        World.Until(() => (drop = DropFunction.instance.GetComponentInChildren<DropItemInfo>()) != null, "no drop laid");
        // The drop lies at the monster's spot as item 1005 on layer 13.
        Assert.Equal((1005, new Vector3(0.5f, 0, 32), 13), (drop.m_ItemID, drop.transform.position, drop.gameObject.layer));
        // With the hero 8 away at z 40, no pickup is asked for in 40 ticks. Moving him to 2 away
        // sends exactly one GET_ITEM, carrying 248 under key 2 and 1005 under key 1.
        World.Tick(40);
        Assert.DoesNotContain(server.Requests, r => r.Kind == RequestKind.Event && r.Code == NetEventCode.GET_ITEM);
        hero.transform.position = new Vector3(0, 0, 30);
        ReceivedRequest pickup = World.Raised(server, NetEventCode.GET_ITEM);
        Assert.Equal(new object[] { (byte)248, 1005 }, new[] { pickup.Get(2), pickup.Get(1) });
        World.Until(() => Hero.MyHero.HeroBackpack.Items.Any(i => i != null && i.baseItem.uid == 1005), "the item is not in the bag");
        // Picking the item up destroys the laid drop, which Unity then compares equal to null.
        Assert.True(drop == null);
        Assert.Single(server.Requests, r => r.Kind == RequestKind.Event && r.Code == NetEventCode.GET_ITEM);
    }

    [Fact] // K5 the cleared copy's report is answered: a refusal shows its tip
    public void TheLastKillReportsTheCopyClearedAndARefusalShowsItsTip()
    {
        using GameServerStandIn server = World.Online("""{ "op": 102, "returnCode": 1, "debugMessage": "CopyNotCleared" }""");
        CopyManager.MyCopyManager.m_bIsInChallenge = false;
        CopyManager.MyCopyManager.EnterCopy(1001);
        // Every placed monster takes 5000 damage, well over its health. The report that follows
        // carries copy 1001 and status 4.
        foreach (MonsterAI placed in UnityEngine.Object.FindObjectsOfType<MonsterAI>())
        {
            placed.GetComponent<Health>().OnDamage(5000, Vector3.forward, 0, 2, 0, 0, 0);
        }
        ReceivedRequest report = World.Request(server, NetOpCode.UPDATE_COPY_INFO_STATUS);
        Assert.Equal(new object[] { 1001, (byte)4 }, new[] { report.Get(0), report.Get(1) });
        // The refusal shows the tip localized from its debug message key.
        World.Until(() => World.Tips().Contains(Localization.Localize("CopyNotCleared")), "no tip");
    }

    [Fact] // K8
    public void BuffsSpeedUpStopAndDisarmTheMonsterUntilTheyEnd()
    {
        World.Boot();
        Enter();
        // The hero stands 0.8 from the fighter, inside its attack range.
        PlayerController hero = Player(new Vector3(30, 0, 0.8f));
        // A single waypoint 40 ahead keeps the walker moving while its buffs are checked.
        MonsterAI walker = Monster(Vector3.zero, m => { m.m_PatrolPosList = new[] { new Vector3(0, 0, 40) }; m.gameObject.AddComponent<BuffManager>(); });
        MonsterAI fighter = Monster(new Vector3(30, 0, 0), m => m.gameObject.AddComponent<BuffManager>());
        NavMeshAgent agent = walker.GetComponent<NavMeshAgent>();
        Assert.True(Driver.TickUntil(() => walker.transform.position.z > 0.5f, 150, 0));
        Assert.Equal(2.2f, agent.speed, 3);
        // Buff 1 raises the walker's speed from 2.2 to 3.7 within 6 ticks. It drops back to 2.2 by
        // itself within 150 ticks.
        walker.MonsterBuffInput(1, 0, null);
        World.Tick(6);
        Assert.Equal(3.7f, agent.speed, 3);
        // Buff 3 stops the walker: its z holds for 30 ticks and it plays the stand clip 0.
        walker.MonsterBuffInput(3, 0, null);
        World.Tick(6);
        float z = walker.transform.position.z;
        World.Tick(30);
        Assert.Equal(z, walker.transform.position.z);
        Assert.Equal(0, Clip(walker));

        Assert.True(Driver.TickUntil(() => hero.m_MainHealth.health < 100, 100, 0));
        // Buff 3 does not keep the fighter from hitting the hero, who is already in reach.
        fighter.MonsterBuffInput(3, 0, null);
        int hp = hero.m_MainHealth.health;
        Assert.True(Driver.TickUntil(() => hero.m_MainHealth.health < hp, 60, 0));
        // Buff 4 stops the hits: after 40 ticks, the hero's health holds for 90 more. Within
        // another 100 ticks the hits start again.
        fighter.MonsterBuffInput(4, 0, null);
        World.Tick(40);
        hp = hero.m_MainHealth.health;
        World.Tick(90);
        Assert.Equal(hp, hero.m_MainHealth.health);
        Assert.True(Driver.TickUntil(() => hero.m_MainHealth.health < hp, 100, 0));
        Assert.True(Driver.TickUntil(() => agent.speed < 3f, 150, 0));
        Assert.Equal(2.2f, agent.speed, 3);
    }

    /// <summary>
    /// A target on layer 9 with a thin, tall box collider. Health is optional, so "post" has none.
    /// </summary>
    static GameObject Target(string name, float x, float z, bool health = true)
    {
        var go = new GameObject(name);
        go.layer = 9;
        go.transform.position = new Vector3(x, 0, z);
        go.AddComponent<BoxCollider>().size = new Vector3(0.2f, 3f, 0.2f);
        if (health)
        {
            go.AddComponent<Health>();
        }
        return go;
    }

    /// <summary>
    /// Init gets the layer-9 mask and an optional preset target. The names found are sorted, so the
    /// asserts do not depend on the order Find returns.
    /// </summary>
    static string[] Find(TargetsFindLogic shape, GameObject caster, float dist, float param, Transform target = null)
    {
        shape.Init(1 << 9, target);
        return shape.Find(caster, 0, dist, param).Select(g => g.name).OrderBy(n => n).ToArray();
    }

    /// <summary>
    /// The caster sits at the origin with the default rotation, facing +z. The chest tagged
    /// TreasureCase is found by no shape, and "far" at z 9 only by Sputtering with a distance of
    /// 10.
    /// </summary>
    [Fact] // K9 (BaoJi.cs:335)
    public void SkillShapesPickTheTargetsInsideThem()
    {
        World.Boot();
        var caster = new GameObject("caster");
        GameObject ahead = Target("ahead", 0, 3);
        Target("diagonal", 2, 2);
        Target("behind", 0, -2);
        Target("side", 3, 0);
        Target("post", 0, 1.5f, false);
        Target("chest", 0, 2).tag = "TreasureCase";
        Target("far", 0, 9);
        // Sector with 0.5 takes the targets straight ahead and at 45 degrees but not the one at 90
        // degrees. Circle takes every target within 4, behind included.
        Assert.Equal(new[] { "ahead", "diagonal" }, Find(new Sector(), caster, 4, 0.5f));
        Assert.Equal(new[] { "ahead", "behind", "diagonal", "post", "side" }, Find(new Circle(), caster, 4, 0));
        // With no preset target, Line_One takes only the nearest target ahead, the post at 1.5.
        // With "ahead" preset, it takes that one instead.
        Assert.Equal(new[] { "post" }, Find(new Line_One(), caster, 4, 0));
        Assert.Equal(new[] { "ahead" }, Find(new Line_One(), caster, 4, 0, ahead.transform));
        Assert.Equal(new[] { "ahead", "post" }, Find(new Line(), caster, 4, 0));
        Assert.Equal(new[] { "ahead", "far", "post" }, Find(new Sputtering(), caster, 10, 0));
        Assert.Equal(new[] { "ahead", "post" }, Find(new Line_Capsule(), caster, 4, 0.5f));
        Assert.Equal(new[] { "caster" }, Find(new Self(), caster, 4, 0));
        Assert.Equal(new[] { "ahead", "behind" }, Find(new rectangle(), caster, 4, 0.9f));
        // SquareLine takes only "ahead" at 0.99, but also "diagonal" and "side" at 0.7.
        Assert.Equal(new[] { "ahead" }, Find(new SquareLine(), caster, 4, 0.99f));
        Assert.Equal(new[] { "ahead", "diagonal", "side" }, Find(new SquareLine(), caster, 4, 0.7f));
    }

    [Fact] // K10
    public void GrailAsksForTheSpiritListWhenItSpeaksOnline()
    {
        World.Boot();
        var hourglass = new List<bool>();
        var saved = GlobalTools.Instance.onShaLou;
        // Hourglass shows and hides are recorded. Speaking while offline must record none.
        GlobalTools.Instance.onShaLou = v => hourglass.Add(v);
        new GameObject("grail").AddComponent<UIGrail>().SendMessage("Speak");
        Assert.Empty(hourglass);
        // The server answers op 150 with 1 under key 1.
        GameServerStandIn server = World.Online("{\"op\":150,\"params\":{\"1\":{\"int\":1}}}");
        GlobalTools.Instance.onShaLou = v => hourglass.Add(v);
        var events = new List<GameEventArgs>();
        Game.OnGameEventHandler listen = e => { if (e.Type == GameETypes.Get_Top_List) events.Add(e); };
        Game.Instance.onGameEvent += listen;
        try
        {
            new GameObject("grail").AddComponent<UIGrail>().SendMessage("Speak");
            // Speaking online asks for the top list with 1 under key 1. The hourglass is shown
            // first and hidden last, and one Get_Top_List event carries 1.
            Assert.Equal(1, World.Request(server, NetOpCode.GET_TOP_LIST).Get(1));
            World.Until(() => events.Count == 1);
            Assert.True(hourglass[0]);
            Assert.False(hourglass.Last());
            Assert.Equal(1, events[0].args[0]);
        }
        finally
        {
            // The listener, the hourglass hook and the server are restored or stopped even if an
            // assert fails.
            Game.Instance.onGameEvent -= listen;
            GlobalTools.Instance.onShaLou = saved;
            server.Stop();
        }
    }

    [Fact] // K11
    public void AirWaveBouncesTheBumpAndStepsThroughItsStages()
    {
        World.Boot();
        var go = new GameObject("wave");
        // The wave stays inactive until its steps, gaps and bump step are set, and is then
        // enabled.
        go.SetActive(false);
        Material mat = new Material(Shader.Find("wave"));
        go.AddComponent<MeshRenderer>().sharedMaterial = mat;
        var ring = new GameObject("ring");
        AirWaveEffect wave = go.AddComponent<AirWaveEffect>();
        // Two steps, 0.5 and 1.5. The ring is shown only while step 1.5 is active, and the steps
        // alternate within 10 ticks each.
        wave.Steps = new[] { new AirWaveStep { step = 0.5f }, new AirWaveStep { step = 1.5f, showGo = ring } };
        wave.TimeGap = 0.09f;
        wave.BumpArtTimeGap = 0.05f;
        wave.m_BumpStep = 100;
        go.SetActive(true);
        var bumps = new List<float>();
        World.Tick();
        Assert.False(ring.activeSelf);
        Assert.Equal(0.5f, mat.GetFloat("_ForwardStep"));
        Assert.True(Driver.TickUntil(() => mat.GetFloat("_ForwardStep") == 1.5f, 10, 0));
        Assert.True(ring.activeSelf);
        Assert.True(Driver.TickUntil(() => mat.GetFloat("_ForwardStep") == 0.5f, 10, 0));
        Assert.False(ring.activeSelf);
        // Only changes of _BumpAmt are recorded over 30 ticks.
        for (int i = 0; i < 30; i++)
        {
            float v = mat.GetFloat("_BumpAmt");
            if (bumps.Count == 0 || bumps[bumps.Count - 1] != v)
            {
                bumps.Add(v);
            }
            World.Tick();
        }
        // From 128, the expected values read as one step of 100 down to 28, then held at 0, then
        // 100, then back at 128.
        Assert.Equal(new[] { 128f, 28f, 0f, 100f, 128f }, bumps.SkipWhile(v => v != 128f).Take(5));
    }

    [Theory] // K12 (ImageEffectBase), K13, K14
    [InlineData(typeof(TwirlEffect), 0.3f)]
    [InlineData(typeof(VortexEffect), 0.4f)]
    public void ImageEffectsBlitTheFrameThroughTheirShader(Type type, float radius)
    {
        World.Boot();
        Camera cam = new GameObject("fx", typeof(Camera)).GetComponent<Camera>();
        // The camera renders into a 64 by 64 texture so that the material of the last blit can be
        // read back.
        cam.targetTexture = new RenderTexture(64, 64, 0);
        // Each effect is found as a shader named after its type.
        var fx = (ImageEffectBase)cam.gameObject.AddComponent(type);
        fx.shader = Shader.Find(type.Name);
        // One tick runs Start, which disables the effect when its shader is missing or
        // unsupported.
        World.Tick();
        cam.Render();
        // The blit must use a material built on the effect's own shader. It must carry angle 50,
        // centre (0.5, 0.5) and the row's radius on both axes.
        Material m = cam.targetTexture.lastBlitMaterial;
        Assert.Same(fx.shader, m.shader);
        Assert.Equal(50f, m.GetFloat("_Angle"));
        Assert.Equal(new Vector4(0.5f, 0.5f, radius, radius), m.GetVector("_CenterRadius"));
    }
}
