/*
 * Action that starts a picture monolog in MonologPictureManager, playing onOpenSound if set, and
 * forwards per-frame updates while current. The manager receives onMonologEnd as its end callback,
 * which claims rewards and plays onEndSound. Its walk target is pos unless pos is zero.
 */
using UnityEngine;

public class MonologPictureAction : CommonAction
{
    public TextAsset monolog;
    public bool cutscene_monolog;
    public Reward[] rewards;
    public AudioClip onOpenSound;
    public AudioClip onEndSound;
    public Vector2 pos;

    public override void execute()
    {
        Singleton<MonologPictureManager>.Instance.startMonolog(monolog, cutscene_monolog, onMonologEnd);
        if (onOpenSound != null)
        {
            SoundManager.Instance.PlaySingle(onOpenSound, 1f);
        }
    }

    public override void MakeUpdate()
    {
        Singleton<MonologPictureManager>.Instance.MakeUpdate();
    }

    public override bool isWalkCloseNeed()
    {
        return this.need_walk_close;
    }

    public void onMonologEnd()
    {
        Reward.Claim(rewards);
        if (onEndSound != null)
        {
            SoundManager.Instance.PlaySingle(onEndSound, 1f);
        }
    }

    public override Vector2 closePosition()
    {
        if (pos != Vector2.zero)
        {
            return pos;
        }
        return base.closePosition();
    }
}
