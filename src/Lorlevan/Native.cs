/*
 * Requests a native ad from Java and delivers the parsed response. GetObject stores the success
 * and error handlers in static fields and registers an OnLorlevanNativeListener with the Java
 * object. OnNative takes a file path, reads the whole file, parses it with
 * NativeResponse.fromByteArray and calls the success handler. Being static, the handlers set
 * through the instance BuilderNative returned can run from the Native component on
 * "LorlevanMessage", and a later GetObject replaces them for all instances.
 */
using System;
using System.IO;
using UnityEngine;

namespace Lorlevan
{
    public class Native : MonoBehaviour
    {
        public AndroidJavaObject nativeObject;
        public AndroidJavaObject currentActivity;
        public delegate void LorlevanNativeListenerDelegate(NativeResponse assets);
        private static LorlevanNativeListenerDelegate _lorlevanNativeListenerCallback;
        public delegate void ErrorLorlevanNativeListenerDelegate(Exception ex);
        private static ErrorLorlevanNativeListenerDelegate _errorLorlevanNativeListenerDelegate;

        public void GetObject(LorlevanNativeListenerDelegate callback = null, ErrorLorlevanNativeListenerDelegate ecallback = null)
        {
            _lorlevanNativeListenerCallback = callback;
            _errorLorlevanNativeListenerDelegate = ecallback;
            var onNative = new OnLorlevanNativeListener(callback, ecallback);
            nativeObject.Call("getObject", onNative);
        }

        public Native(AndroidJavaObject _activity)
        {
            currentActivity = _activity;
        }

        public void OnNative(string fileUrl)
        {
            // Checked before the file is read, so with no handler the file is never opened.
            if (_lorlevanNativeListenerCallback == null)
            {
                Debug.LogError("LorlevanSDKLog :: Unity:: OnNative method in Builder Native Creashed !!!!");
                return;
            }
            NativeResponse response = NativeResponse.fromByteArray(FileToByteArray(fileUrl));
            _lorlevanNativeListenerCallback(response);
        }

        public byte[] FileToByteArray(string fileName)
        {
            byte[] buff = null;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (BinaryReader br = new BinaryReader(fs))
            {
                // The size comes from FileInfo and is cast to int, so this suits files under 2 GB;
                // a missing file makes the FileStream constructor throw FileNotFoundException.
                long numBytes = new FileInfo(fileName).Length;
                buff = br.ReadBytes((int)numBytes);
            }
            return buff;
        }

        public void OnErrorNative(string errorMessageNative)
        {
            if (_errorLorlevanNativeListenerDelegate == null)
            {
                Debug.LogError("LorlevanSDKLog :: Unity:: OnErrorNative method in Builder Native Creashed !!!!");
                return;
            }
            _errorLorlevanNativeListenerDelegate(new System.Exception(errorMessageNative));
        }
    }
}
