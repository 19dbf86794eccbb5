/*
 * Holds one server reply and hands it to registered callbacks, while letting callers hold back the
 * final Done stage with a lock count. Resolve stores the reply and fires the received callbacks at
 * once. Done and after-done callbacks run right away only when no locks are held; otherwise
 * ReleaseLock runs them once the count falls back to zero.
 */
using System;

public class ResponsePromise<T> where T : ServerResponse
{
    T Data;
    public bool isResolved { get; private set; }
    Action<T> CallBack;
    Action DataRecivedCallBack;
    Action<ServerResponse> AfterDataRecived;
    Action AfterDoneCallBack;
    /// <summary>
    /// Number of holds still open; Lock adds to it and ReleaseLock subtracts, so the calls must
    /// balance before a held reply is delivered.
    /// </summary>
    int LockCount = 0;
    /// <summary>
    /// Set when a reply arrives while locked, until the last lock is released.
    /// </summary>
    bool HeldByLock;

    
    public void CancelRequest()
    {
        CallBack = null;
        DataRecivedCallBack = null;
        AfterDataRecived = null;
        AfterDoneCallBack = null;
    }
    public void Lock(int num = 1)
    {
        LockCount += num;
    }
    public void ReleaseLock(int num = 1)
    {
        LockCount -= num;
        if (LockCount < 0)
            UnityEngine.Debug.unityLogger.LogError("ResponsePromise", "something went wrong number of lock is negative :" + LockCount);

        if (HeldByLock && Data != null && CallBack != null && LockCount == 0)
        {
            CallBack(Data);
            if (AfterDoneCallBack != null)
                AfterDoneCallBack();
        }
        if (LockCount == 0)
            HeldByLock = false;
    }

    public void Resolve(T data)
    {
        Data = data;
        isResolved = true;
        // Recording whether a lock was held when the reply arrived tells ReleaseLock that a
        // delivery is still owed; a null reply marks the promise resolved but fires no callbacks.
        HeldByLock = LockCount != 0;
        if (Data != null)
        {
            if (DataRecivedCallBack != null)
                DataRecivedCallBack();

            if (AfterDataRecived != null)
                AfterDataRecived(data);

            if (LockCount == 0)
            {
                if (CallBack != null)
                    CallBack(Data);
                if (AfterDoneCallBack != null)
                    AfterDoneCallBack();
            }
        }
        
    }

    public void OnDataRecieved(Action cb)
    {
        DataRecivedCallBack += cb;
    }

    public void OnAfterDataRecived(Action< ServerResponse> callBack)
    {
        AfterDataRecived += callBack;
    }
    public void OnAfterDone(Action cb)
    {
        AfterDoneCallBack += cb;
    }

    public void Done(Action<T> cb)
    {
        CallBack += cb;
        // Registering after an unlocked resolve delivers at once, so late subscribers still get
        // the reply.
        if (isResolved == true && LockCount == 0)
            cb(Data);
    }

}
