// Stand-in for UnityEngine.Events.UnityAction (a plain callback, named by the Lua delegate factory).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
