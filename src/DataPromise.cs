using System;

public class DataPromise<T>
{
    private bool isResolved;
    private bool success;
    private T data;
    private Action<bool, T> callBack;

    public void Resolve(bool success, T data)
    {
        this.success = success;
        this.data = data;
        isResolved = true;
        if (callBack != null)
        {
            callBack(success, data);
        }
    }

    /// <summary>
    /// After the promise is resolved, a new callback runs at once with the same result.
    /// </summary>
    public void Done(Action<bool, T> cb)
    {
        callBack += cb;
        if (isResolved)
        {
            cb(success, data);
        }
    }
}
