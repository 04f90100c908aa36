/*
 * Carries the outcome of a coroutine, with an error string and one slot for each result type. The
 * implicit bool is true for any non-null instance, so `if (result)` checks only that the object
 * exists, not that the work succeeded.
 */
using UnityEngine;
public class CoroutineResult
{
    public string error;
    public bool _BoolResult;
    public string _StringResult;
    public int _IntResult;
    public WWW _wwwResult;
    public AssetBundle _AssetBundleResult;
    public object _objectResult;

    public static implicit operator bool(CoroutineResult result)
    {
        return result != null;
    }
}
