/*
 * Base behaviour for dropped bag items such as experience, diamonds and gold. Once an item falls
 * below local y -260, it loses gravity and is returned to the ObjectPool deleteTime seconds later.
 * The subclasses only set their BagItemType in their constructors.
 */
using Altelix.Debuger;
using UnityEngine;

public class FishBagItem : MonoBehaviour
{
    private string name;
    private bool isStop;
    private	string aliasName;
    private float price;
    BagItemType bagType;

    /// <summary>
    /// Seconds between dropping below the threshold and recycling.
    /// </summary>
    private float deleteTime = 5;

    public virtual string Name
    {
        get
        {
            return name;
        }
    }

    public virtual string AliasName
    {
        get
        {
            return aliasName;
        }
    }

    public virtual float Price
    {
        get
        {
            return price;
        }
    }

    public BagItemType BagItemType
    {
        get
        {
            return bagType;
        }
        set
        {
            bagType = value;
        }
    }
    
    /// <summary>
    /// Runs every frame while below view; only one recycle is queued at a time.
    /// </summary>
    public virtual void Update()
    {
        if (!isViewInCam())
        {
            Rigidbody itemRigidbody = GetComponent<Rigidbody>();
            itemRigidbody.useGravity = false;
            isStop = true;
            Debuger.Log("stop");
            if (!IsInvoking("DestroyGO"))
            {
                Invoke("DestroyGO", deleteTime);
            }
        }

    }

    private void DestroyGO()
    {
        ObjectPool.Recycle(gameObject);
    }

    /// <summary>
    /// Checks only the local y coordinate against -260; no camera is consulted.
    /// </summary>
    protected bool isViewInCam()
    {
        if (this.transform.localPosition.y < -260)
        {
            return false;
        }

        return true;
    }
}

// 经验
public class Experience : FishBagItem
{
	public Experience()
	{
        // Set at construction, though the public setter can still change it later.
        this.BagItemType = global::BagItemType.XP;
	}
}
// 钻石
public class Diamond : FishBagItem
{
	public Diamond()
	{
        this.BagItemType = global::BagItemType.Diamond;
	}
}
// 金币
public class Gold : FishBagItem
{
    public Gold()
    {
        this.BagItemType = global::BagItemType.Gold;
	}
}
