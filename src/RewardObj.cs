/*
 * Claims every reward in rewards and, when cutscene is set, then signals that the cutscene step
 * has finished.
 */
using UnityEngine;
using UnityEngine.Events;

public class RewardObj : MonoBehaviour
{
    public bool cutscene = false;
    public Reward[] rewards;

    public void reward_claim() {
        Reward.Claim(rewards);
        if (cutscene) {
            EventManager.TriggerEvent("cutscene_step_finished");
        }
    }
}
