/*
 * Base for panels: the public open and close always route to the virtual onOpen and onClose hooks,
 * which subclasses override along with init.
 */
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
    public UIPanelBase()
    {
    }

    public virtual void init()
    {
    }

    public void open()
    {
        onOpen();
    }

    public void close()
    {
        onClose();
    }

    protected virtual void onOpen()
    {
    }

    protected virtual void onClose()
    {
    }
}
