/*
 * Maps inventory items to actions. check reports whether any variant matches an item, and use runs
 * the first matching variant's action through ActionsManager.call_action and returns that
 * variant's refuse flag; no match returns false.
 */
using UnityEngine;

[System.Serializable]
public class ItemActionVariant
{
    public CommonAction action;
    public ItemData itemData;

    public bool refuse;
}

public class ItemAction : MonoBehaviour
{
    private bool used = false;

    public ItemActionVariant[] itemVariants = new ItemActionVariant[0];

    public void Start()
    {

    }

    public bool check(ItemData itemData)
    {
        foreach (var v in itemVariants)
        {
            // Matching is by id, not by reference, so with duplicate ids the first variant wins.
            if (v.itemData.id == itemData.id)
            {
                return true;
            }
        }
        return false;
    }

    public bool use(ItemData itemData)
    {
        foreach (var v in itemVariants)
        {
            if (v.itemData.id == itemData.id)
            {
                Singleton<ActionsManager>.Instance.call_action(v.action);
                return v.refuse;
            }
        }
        return false;
    }
}
