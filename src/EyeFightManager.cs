using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the eye fight in rounds. Each strike pairs a free eye with a StrikePosition of its type and
/// side and a Target on screen; a strike whose target was not clicked in time ends in a laser that
/// kills the hero. All strikes diffused wins.
/// </summary>
public class EyeFightManager : Singleton<EyeFightManager>
{
    public StrikePosition[] strike_positions;
    /// <summary>
    /// Strikes per round, e.g. {1, 2, 3}: one strike, then two at once, then three.
    /// </summary>
    public int[] rounds = { 1, 2, 3 };
    public GameObject target_prefab;
    public Transform targets_parent;
    public GameObject laser_prefab;
    public Camera camera_;
    public float strike_time = 2f;
    public float laser_strike_time = 1f;
    /// <summary>
    /// A diffused strike's beam misses: it aims at the position's transform and is thrown past it
    /// after this time. A strike that lands aims at hit_transform.
    /// </summary>
    public float throw_time = 0.3f;
    public float round_pause = 1f;
    public Reward[] rewards;

    List<EyeStrikeData> strikes = new List<EyeStrikeData>();
    List<LaserData> lasers = new List<LaserData>();
    Dictionary<EyeStrikeData, StrikePosition> strike_pos = new Dictionary<EyeStrikeData, StrikePosition>();
    bool active;
    bool ready;
    int round;
    int strike_num;
    float wait_time;

    /// <summary>
    /// ready: the hero has been through the fight before, so the first strike shows no arrows.
    /// </summary>
    public void start_process(bool ready)
    {
        this.ready = ready;
        clear();
        round = 0;
        strike_num = 0;
        wait_time = 0;
        active = true;
    }

    void start_round()
    {
        var free = new List<StrikePosition>(strike_positions);
        var busy = new List<EyeElement>();
        for (int i = 0; i < rounds[round] && free.Count > 0;)
        {
            var pos = free[UnityEngine.Random.Range(0, free.Count)];
            free.Remove(pos);
            var eyes = Singleton<EyesController>.Instance.get_eyes(pos.type, pos.isLeft).FindAll(e => !busy.Contains(e));
            if (eyes.Count == 0) continue;
            var eye = eyes[UnityEngine.Random.Range(0, eyes.Count)];
            busy.Add(eye);
            var target = Instantiate(target_prefab, targets_parent);
            target.SetActive(true);
            var strike = new EyeStrikeData(target, eye, strike_time, ready ? strike_num + 1 : strike_num, camera_ != null ? camera_ : Camera.main);
            strike_num++;
            strikes.Add(strike);
            strike_pos.Add(strike, pos);
            i++;
        }
    }

    /// <summary>
    /// Lasers first, so a laser made this frame is not updated twice.
    /// </summary>
    void Update()
    {
        if (!active) return;
        if (strikes.Count == 0 && (wait_time -= Time.deltaTime) <= 0) start_round();
        foreach (var laser in lasers.ToArray()) laser.MakeUpdate();
        foreach (var strike in strikes.ToArray()) strike.MakeUpdate();
    }

    public void onTargetClick(Guid id)
    {
        strikes.Find(strike => strike.id == id)?.diffuse();
    }

    public void prepare_laser(EyeStrikeData data)
    {
        var pos = strike_pos[data];
        var laser_obj = Instantiate(laser_prefab);
        laser_obj.SetActive(true);
        var target = data.death_laser ? pos.hit_transform : pos.transform;
        var laser = new LaserData(data, laser_obj, target.position, laser_strike_time, data.death_laser ? 0 : throw_time);
        // A laser shorter than a frame has already stopped inside its constructor.
        if (strikes.Contains(data)) lasers.Add(laser);
    }

    /// <summary>
    /// The beam has ended: the eye stops attacking; a strike that was not diffused kills the hero
    /// and ends the fight, otherwise the round goes on until its last strike, then the next round
    /// or the win.
    /// </summary>
    public void stopLaser(LaserData laser)
    {
        var data = laser.strike_data;
        data.eye.end_attack();
        lasers.Remove(laser);
        strikes.Remove(data);
        strike_pos.Remove(data);
        Destroy(laser.laser);
        Destroy(data.target);
        if (!active) return;
        if (data.death_laser)
        {
            active = false;
            clear();
            Singleton<MainCharacter>.Instance.Death();
            return;
        }
        if (strikes.Count > 0) return;
        round++;
        wait_time = round_pause;
        if (round < rounds.Length) return;
        active = false;
        Reward.Claim(rewards);
        Singleton<ActionsManager>.Instance.actionFinished();
    }

    void clear()
    {
        foreach (var strike in strikes)
        {
            strike.eye.set_alert(false);
            strike.eye.end_attack();
            Destroy(strike.target);
        }
        foreach (var laser in lasers) Destroy(laser.laser);
        strikes.Clear();
        lasers.Clear();
        strike_pos.Clear();
    }
}
