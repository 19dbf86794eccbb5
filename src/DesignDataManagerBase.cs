/*
 * Base for managers that fetch one object of type T, cache it and hand it to callers through
 * queued callbacks. Subclasses implement GetDataInternal and call SendResult on success, and the
 * cache is cleared when the active scene becomes one named Splash.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class DesignDataManagerBase<T> : MonoBehaviour where T : class
{
    protected T data;
    protected Action<T> resultCallback;
    protected abstract void GetDataInternal();

    public void GetData(Action<T> result) {
        // Unsubscribes first, so repeated calls keep one handler.
        SceneManager.activeSceneChanged-=OnChangeScene;
        SceneManager.activeSceneChanged+=OnChangeScene;
        // A cached value is delivered synchronously and no request is made; otherwise each call
        // queues its callback and starts a further fetch.
        if(data!=null) {
            result(data);
            return;
        }
        resultCallback += result;
        GetDataInternal();
    }

    public void RemoveListener(Action<T> result) {
        resultCallback -= result;
    }

    void OnChangeScene(Scene arg0, Scene arg1) {
        if(arg1.name=="Splash") {
            SetDataNull();
        }
    }
    
    protected  void SetDataNull() {
        this.data=default(T);
    }

    protected void SendResult(T data) {
        if (resultCallback != null) {
            var cache = resultCallback;
            // The delegate is cleared before it is invoked, so callbacks added during delivery
            // wait for the next result instead of firing now.
            resultCallback = null;
            cache(data);
        }
    }

    protected void NoInternet() {
        NoInternetMessageBox.Show();
    }
}
