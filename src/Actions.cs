/*
 * Serializable set of inspector-assigned GameObjects, one per verb, each exposed as a lazily
 * cached component. look, get and talk yield the CommonAction on their object, and item yields the
 * ItemAction. An unset object yields null, and the first read with an object set calls
 * GetComponent and keeps the result.
 */
using System;
using UnityEngine;

[Serializable]
public class Actions
{
    public GameObject look_obj;

    private CommonAction look_;

    public CommonAction look
    {
        get
        {
            if (look_obj == null)
            {
                return null;
            }
            else
            {
                // The cache is only filled, never reset: a missing component makes each read
                // repeat GetComponent and return null, and reassigning the object after a
                // successful read still returns the old component. The other three properties work
                // the same way.
                if (look_ == null)
                    look_ = look_obj.GetComponent<CommonAction>();
            }
            return look_;
        }
    }

    public GameObject get_obj;

    private CommonAction get_;

    public CommonAction get
    {
        get
        {
            if (get_obj == null)
            {
                return null;
            }
            else
            {
                if (get_ == null)
                    get_ = get_obj.GetComponent<CommonAction>();
            }
            return get_;
        }
    }

    public GameObject talk_obj;

    private CommonAction talk_;

    public CommonAction talk
    {
        get
        {
            if (talk_obj == null)
            {
                return null;
            }
            else
            {
                if (talk_ == null)
                    talk_ = talk_obj.GetComponent<CommonAction>();
            }
            return talk_;
        }
    }

    public GameObject item_obj;

    private ItemAction item_;

    public ItemAction item
    {
        get
        {
            if (item_obj == null)
            {
                return null;
            }
            else
            {
                if (item_ == null)
                    item_ = item_obj.GetComponent<ItemAction>();
            }
            return item_;
        }
    }
}
