/*
 * Passes the activity and placement id to the Java native builder, and Build stores its result in
 * the Native made in the constructor, returning that one instance on every call.
 */
using UnityEngine;

namespace Lorlevan
{
    public class BuilderNative
    {
        private AndroidJavaObject nativeBuilder;

        private Native native;
        public BuilderNative(AndroidJavaObject activity, AndroidJavaObject _builder)
        {
            this.nativeBuilder = _builder;
            this.nativeBuilder = this.nativeBuilder.Call<AndroidJavaObject>("setActivity", activity);
            native = new Native(activity);
        }

        public BuilderNative SetPlacementId(string id)
        {
            this.nativeBuilder = this.nativeBuilder.Call<AndroidJavaObject>("setPlacementId", id);
            return this;
        }

        public Native Build()
        {
            native.nativeObject = nativeBuilder.Call<AndroidJavaObject>("build");
            return native;
        }
    }
}
