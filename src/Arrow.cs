/*
 * Drives one pooled projectile from its attacker to a target point and then deals its hits there.
 * SetArrow resets the arrow through Enable, picks targetPos from the skill's ArrivePosType, places
 * the arrow 30 units above the attacker, enters Move (or Arrive when MoveSpeed is 0), and runs one
 * FixedUpdate at once. In Move the arrow heads for targetPos and speeds up as it goes; EnemyEnd
 * arrows hit each unit they pass once and are disabled on arrival. In Arrive a round of hits fires
 * every AttackDelay until the skill's count plus rune and special-weapon extras is reached.
 * Disable then frees the arrow so ArrowManager can hand it out again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Arrow : MonoBehaviour
{

    /// <summary>
    /// False marks the arrow as free for reuse, and FixedUpdate does nothing while it is false.
    /// </summary>
    public bool m_IsActive;//arrow_enable_continue

    /// <summary>
    /// Set when the last round of hits lands, so FixedUpdate stops even while m_IsActive is still
    /// true during the single-hit delay tween; Enable clears it.
    /// </summary>
    bool isDeleted;//arrow del flag

    bool clearHitList = true;//heron_list_clear_continue

    bool setupContinue = true;//Setup_continue
    public EffectPack m_ArrowEffectPack;

    AttackData attackData;//attack_data

    ArrowState arrowState;//Arrowstate

    Transform cachedTransform;//transform

    /// <summary>
    /// Upward push for curved flight, set in SetArrow and pulled 5% toward zero on every Move step,
    /// so the arc flattens as the arrow travels.
    /// </summary>
    Vector3 tempOffset = new Vector3(0f, 0f, 0f);//temp_offset
    Vector3 prevPos = new Vector3(0f, 0f, 0f);//prev_pos

    /// <summary>
    /// Extra speed that grows by 70 per second during Move and is added to the base speed of 700.
    /// </summary>
    float moveTemp = 0f;//move_temp

    Vector3 targetPos;//target_pos
    Vector3 arrowOffset;//arrow_offset

    Transform firstTarget;//first_target
    Transform arrowTarget;//arrow_target

    bool multiSkill = false;//mutil_skill

    /// <summary>
    /// Countdown to the next round of hits in Arrive; it starts at 0, so the first Arrive step hits
    /// at once.
    /// </summary>
    float rapidTime = 0;//RAPID_TIME

    /// <summary>
    /// Rounds of hits done so far; it is passed to AddDamage as the hit index and compared with the
    /// total round count.
    /// </summary>
    int hitCount = 0;

    /// <summary>
    /// Units already hit during an EnemyEnd flight, so each one takes damage at most once per shot;
    /// Enable and Disable both clear it.
    /// </summary>
    List<Heron> hitHerons = new List<Heron>();
    /// <summary>
    /// Raised by SetState so each state's entry block runs only on the first step after a change.
    /// </summary>
    bool stateChanged = true;//state_transition_Coutinue

    /// <summary>
    /// Resets all per-shot state so a reused arrow starts fresh, including a rotation left over
    /// from a curved flight and any effect still playing. It uses cachedTransform, so Awake must
    /// have run first.
    /// </summary>
    public void Enable()//set_active_true
    {
        this.m_IsActive = true;

        hitHerons.Clear();
        arrowState = ArrowState.None;//Arrowstate
        cachedTransform.right = Vector3.right;
        setupContinue = true;
        multiSkill = false;
        clearHitList = true;
        moveTemp = 0;
        m_ArrowEffectPack.StopEffects();

        rapidTime = 0;
        hitCount = 0;
        isDeleted = false;
    }

    /// <summary>
    /// Returns early when already inactive, so a second call (for example a tween completing after
    /// ArrowManager.Clear) does nothing. The arrow is parked at -10000,-10000 rather than
    /// deactivated.
    /// </summary>
    public void Disable()//set_active_false
    {
        if (this.m_IsActive == false)
            return;

        this.m_IsActive = false;


        hitHerons.Clear();

        transform.localPosition = new Vector3(-10000, -10000, 0);

    }

    void Awake()//transform
    {
        cachedTransform = this.transform;
    }

    /// <summary>
    /// Entry point for each shot; Enable must come first because the rest writes into the state it
    /// resets.
    /// </summary>
    public void SetArrow(AttackData data)//Setup
    {
        Enable();//Enable


        attackData = data;

        // Only y is set, so start and target points are both raised by 30 units while x and z stay
        // unchanged.
        arrowOffset.y = 30f;

        switch (attackData.Skill.ArrivePosType)
        {
            // Fixed and TargetPos start from the same point; only TargetPos re-reads the target's
            // position on every Move step. With no Target, targetPos is not assigned here and
            // keeps its last value.
            case ArrowArrivePosType.Fixed:
                {
                    if (data.Target != null)
                    {
                        targetPos = data.Target.transform.localPosition + arrowOffset;
                    }
                }
                break;
            case ArrowArrivePosType.TargetPos:
                {
                    if (data.Target != null)
                    {
                        targetPos = data.Target.transform.localPosition + arrowOffset;
                    }
                }
                break;
            // The centre points sit 380 units either side of the current front line, mirrored by
            // side. Example: front line at 100 and an ally attacker gives x = -280; an enemy
            // attacker gives x = 480. These targets have y = 0 and no offset.
            case ArrowArrivePosType.AllyCenter:
                {
                    if (attackData.Attacker.m_isAlly == true)
                         targetPos = new Vector3(-380f + Main.st_BattleManager.m_fCurAllyFrontLine, 0, 0);
                    else
                         targetPos = new Vector3(380f + Main.st_BattleManager.m_fCurAllyFrontLine, 0, 0);
                }
                break;
            case ArrowArrivePosType.EnemyCenter:
                {
                    if (attackData.Attacker.m_isAlly)
                        targetPos = new Vector3(380f + Main.st_BattleManager.m_fCurAllyFrontLine, 0, 0);
                    else
                        targetPos = new Vector3(-380f + Main.st_BattleManager.m_fCurAllyFrontLine, 0, 0);
                }
                break;
            // The far end lies 660 units from the front line on the defending side, again mirrored
            // by which side attacks.
            case ArrowArrivePosType.EnemyEnd:
                {
                    if (attackData.Attacker.m_isAlly)
                        targetPos = new Vector3(660f + Main.st_BattleManager.m_fCurAllyFrontLine, 0, 0);
                    else
                        targetPos = new Vector3(-660f + Main.st_BattleManager.m_fCurAllyFrontLine, 0, 0);
                }
                break;
        }

        cachedTransform.localPosition = attackData.Attacker.transform.localPosition + arrowOffset;
        cachedTransform.localRotation = Quaternion.Euler(0, 0, 0);

        prevPos = cachedTransform.localPosition;


        // Measured from the launch point; with CurveMove 1 the upward push is three times the
        // distance, so a 200-unit shot starts with a push of 600.
        Vector3 direction = targetPos - (attackData.Attacker.transform.localPosition + arrowOffset);
        if (attackData.Skill.CurveMove == 1)
        {
            tempOffset = new Vector3(0f, direction.magnitude * 3f, 0f);
        }
        else
        {
            tempOffset = new Vector3(0, 0, 0);
        }


        // A skill with no speed lands on its target point straight away.
        if (attackData.Skill.MoveSpeed == 0)//No Move
        {
            SetState(ArrowState.Arrive);//State change
        }
        else
        {
            SetState(ArrowState.Move);//State change
        }

        // Runs the first step inside SetArrow, so a zero-speed arrow lands and can deal its first
        // hit in the same call.
        FixedUpdate();

        // The visual effect plays only when the battle-effect option is on; movement and damage do
        // not depend on it.
        if (Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.BattleEffect) == true)
        {
            m_ArrowEffectPack.PlayEffect(data.Skill.EffectIndex);
        }
    }

    void SetState(ArrowState state)//state_change
    {
        stateChanged = true;
        arrowState = state;
    }


    /// <summary>
    /// Does nothing once the arrow is deleted or inactive; otherwise it runs the step of the
    /// current state.
    /// </summary>
    void FixedUpdate()//UpdateMethod
    {
        if (isDeleted == true)
        {
            return;
        }

        if (this.m_IsActive == false)
            return;

        switch (arrowState)
        {
            case ArrowState.None:
                {
                    if (stateChanged == true)
                    {
                        stateChanged = false;
                    }
                }
                break;
            case ArrowState.Move:
                {
                    if (stateChanged == true)
                    {
                        stateChanged = false;
                    }
                    // TargetPos arrows track a moving target, re-aiming every step while it
                    // exists.
                    if (attackData.Skill.ArrivePosType == ArrowArrivePosType.TargetPos)
                    {
                        if (attackData.Target != null)
                        {
                            targetPos = attackData.Target.transform.localPosition + arrowOffset;
                        }
                    }
                    moveTemp = moveTemp + 70 * Time.deltaTime;

                    Vector3 direction = targetPos - cachedTransform.localPosition;
                    tempOffset = Vector3.Lerp(tempOffset, new Vector3(0f, 0f, 0f), 0.05f);
                    // Example: MoveSpeed 100, moveTemp 0, no push and a 0.02 s step give 700 ×
                    // 0.02 × 1 = 14 units; MoveSpeed 50 halves that to 7.
                    Vector3 moveDelta = (tempOffset + direction.normalized * (700f + moveTemp)) * Time.deltaTime * (attackData.Skill.MoveSpeed / 100f);

                    cachedTransform.localPosition = cachedTransform.localPosition + moveDelta;

                    // Curved arrows turn to face the direction of their last step.
                    if (attackData.Skill.CurveMove == 1)
                    {
                        cachedTransform.right = (cachedTransform.localPosition - prevPos).normalized;
                    }

                    prevPos = cachedTransform.localPosition;


                    // Arrival uses a 10-unit radius, or a step that carries the arrow past the
                    // target.
                    if ((cachedTransform.localPosition - targetPos).magnitude < 10f || Vector3.Dot(targetPos - cachedTransform.localPosition, direction) <= 0f)
                    {
                        SetState(ArrowState.Arrive);
                    }

                    // EnemyEnd arrows damage every unit near their current position while still
                    // flying; Find compares references, and a newly met unit gets a critical roll,
                    // damage with hit index 0, lifesteal, and is recorded.
                    if (attackData.Skill.ArrivePosType == ArrowArrivePosType.EnemyEnd)
                    {
                        var nearUnits = Main.st_BattleManager.GetArrowNearUnits(attackData, this.transform.localPosition);
                        for (int i = 0; i < nearUnits.Count; ++i)
                        {
                            var found = hitHerons.Find((hero) =>
                            {
                                return hero == nearUnits[i];
                            });
                            if (found == null)
                            {
                                CriDamageCalculate();
                                nearUnits[i].AddDamage(attackData, nearUnits[i], 0);
                                ProcessSuckBlood();
                                hitHerons.Add(nearUnits[i]);
                            }

                        }
                    }
                }
                break;
            case ArrowState.Arrive:
                {
                    // On entry the arrow snaps to targetPos at y = 0; EnemyEnd arrows have done
                    // their damage in flight and are disabled here without any Arrive hits.
                    if (stateChanged == true)
                    {
                        stateChanged = false;
                        targetPos.y = 0;
                        cachedTransform.localPosition = targetPos;
                        if (attackData.Skill.ArrivePosType == ArrowArrivePosType.EnemyEnd)
                        {
                            Disable();
                            return;
                        }
                    }

                    // Following arrows sit on the target's own position, without the 30-unit
                    // offset.
                    if (attackData.Skill.FollowTarget == 1)
                    {
                        if (attackData.Target != null)
                        {
                            transform.localPosition = attackData.Target.transform.localPosition;
                        }
                    }


                    // Recomputed on every Arrive step from the attacker's first five rune slots
                    // and its special weapon; extras apply only to skills with more than one hit.
                    // Example: AttackCount 3 and one SkillAttackCountUp rune worth 2 give 5
                    // rounds.
                    int extraCount = 0;
                    if (attackData.Attacker != null)
                    {
                        for (int i = 0; i < 5; ++i)
                        {
                            RuneTable rune = Main.st_GameTableManager.Find_RNT_Table(attackData.Attacker.HeroData.Runes[i]);
                            if (rune != null)
                            {

                                if ((RuneBuffArrayType)rune.BuffType == RuneBuffArrayType.SkillAttackCountUp)
                                {
                                    if (attackData.Skill.AttackCount > 1)
                                    {
                                        // The cast truncates, so a buff value of 2.7 adds 2
                                        // rounds.
                                        extraCount = extraCount + (int)(float)rune.BuffValue;
                                    }

                                }
                            }
                        }
                    }

                    if (attackData.Attacker != null)
                    {
                        SpecialWeaponTable specialWeapon = Main.st_GameTableManager.Find_SWT_Table(attackData.Attacker.HeroData.SpecialWeapon);
                        if (specialWeapon != null)
                        {
                            if ((RuneBuffArrayType)specialWeapon.BuffType == RuneBuffArrayType.SkillAttackCountUp)
                            {
                                if (attackData.Skill.AttackCount > 1)
                                {
                                    extraCount = extraCount + (int)specialWeapon.BuffValue;
                                }
                            }

                        }
                    }

                    rapidTime -= Time.deltaTime;
                    if (rapidTime <= 0)
                    {
                        rapidTime = attackData.Skill.AttackDelay;
                        List<Heron> targets = new List<Heron>();

                        // Range 0 hits only the skill's Target, and a null Target is skipped
                        // below; any other range hits the units GetArrowNearUnits returns around
                        // the arrow.
                        if (attackData.Skill.AttackRange == 0)
                        {
                            targets.Add(attackData.Target);
                        }
                        else
                        {
                            targets = Main.st_BattleManager.GetArrowNearUnits(attackData, this.transform.localPosition);
                        }


                        for (int i = 0; i < targets.Count; ++i)
                        {
                            if (targets[i] != null)
                            {
                                // Each target gets its own critical roll, so one round can mix
                                // critical and normal hits.
                                CriDamageCalculate();
                                targets[i].AddDamage(attackData, targets[i], hitCount);
                                ProcessSuckBlood();
                            }
                        }

                        // Counts rounds, not targets, so a round that hits three units still adds
                        // one.
                        hitCount++;

                        if (hitCount >= attackData.Skill.AttackCount + extraCount)
                        {

                            isDeleted = true;

                            // Single-hit skills stay in place for one more AttackDelay before
                            // Disable, using the tween only as a timer; isDeleted has already
                            // stopped further steps.
                            if (attackData.Skill.AttackCount == 1)
                            {
                                LeanTween.value(base.gameObject,
                                    1f,
                                    0f,
                                    attackData.Skill.AttackDelay).setOnUpdate( // speed delay

                                    delegate (float val) { }).setEase(LeanTweenType.easeInSine).setOnComplete(delegate () { Disable(); });
                            }
                            else
                            {
                                Disable();
                            }
                        }
                    }

                }
                break;
        }
    }

    /// <summary>
    /// No lifesteal in LogBridge or PVP stages. The heal is a percent of Damage, not FinalDamage,
    /// so critical hits do not raise it: Damage 500 with SuckBlood 10 heals 50. It goes through
    /// AddDamage on the attacker itself, using skill row 54.
    /// </summary>
    void ProcessSuckBlood()
    {
        if (Main.st_Stage.m_StageType == StageType.LogBridge)
            return;
        if (Main.st_Stage.m_StageType == StageType.PVP)
            return;

        if (attackData.Attacker != null)
        {
            float suckPercent = attackData.Attacker.Status.SuckBlood;
            if (suckPercent > 0)
            {
                AttackData cureData = new AttackData();
                cureData.Damage = attackData.Damage / 100f * suckPercent;
                cureData.FinalDamage = cureData.Damage;
                cureData.Critical = attackData.Critical;
                cureData.IsCritical = false;

                cureData.Skill = Main.st_GameTableManager.Find_SKT_Table(54);

                cureData.Attacker = attackData.Attacker;
                cureData.Target = attackData.Attacker;

                attackData.Attacker.AddDamage(cureData, attackData.Attacker, hitCount);
            }
        }
    }

    /// <summary>
    /// Restarts FinalDamage from Damage on every call, so repeated hits never stack. Critical
    /// chance is Critical / 8 percent, so Critical 80 gives 10%. Example: Damage 100 with
    /// AttackType 2 doubles to 200; a critical with a +10% passive makes 220, and CriticalDamage
    /// 1.5 makes 330. The artifact multiple applies to every hit, critical or not.
    /// </summary>
    void CriDamageCalculate()
    {
        float rand = Random.Range(0f, 100f);
        attackData.IsCritical = false;
        attackData.FinalDamage = attackData.Damage;
        float criRate = (float)attackData.Critical / 8f;
        if (attackData.Attacker.HeroData.Table.AttackType != 1)
        {
            attackData.FinalDamage = attackData.FinalDamage * 2d;
        }

        if (rand < criRate)
        {
            attackData.IsCritical = true;
            float criMultiple = (float)(attackData.Attacker.Status.CriticalDamage);

            PassiveTable passive = Main.st_GameTableManager.Find_PSV_Table((int)attackData.Attacker.HeroData.Passive);
            for (int i = 0; i < 2; i++)
            {
                if (passive != null)
                {
                    switch ((PassiveArrayType)passive.Types[i])
                    {
                        case PassiveArrayType.AddATKPercent:
                            {
                                attackData.FinalDamage += (attackData.FinalDamage / 100f * passive.Values[i]);
                            }
                            break;
                        case PassiveArrayType.RedeceATKPercent:
                            {
                                attackData.FinalDamage -= (attackData.FinalDamage / 100f * passive.Values[i]);
                            }
                            break;
                    }
                }
            }
            attackData.FinalDamage *= criMultiple;
        }
        attackData.FinalDamage *= Main.st_BattleManager.GetArtifactAttackDamageMultiple(attackData.Attacker);
    }


}
