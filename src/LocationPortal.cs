using UnityEngine;

/// <summary>
/// The way to another location: use() saves progress and loads scene_id.
/// </summary>
public class LocationPortal : MonoBehaviour
{
    public int scene_id;
    public bool save = true;

    public void use()
    {
        Singleton<MainCharacter>.Instance.handle_exit(save, scene_id);
    }
}
