/*
 * Forwards banner settings to a Java builder object, and on Build attaches the Java result to a
 * Banner that was created with the activity up front.
 */
using UnityEngine;

namespace Lorlevan
{
    public class BuilderBanner
    {
        private AndroidJavaObject bannerBuilder;

        private Banner banner;


        public BuilderBanner(AndroidJavaObject activity, AndroidJavaObject _builder)
        {
            this.bannerBuilder = _builder;
            // Each call keeps the Java method's return value as the new builder reference, so the
            // chain follows whatever object Java hands back.
            this.bannerBuilder = this.bannerBuilder.Call<AndroidJavaObject>("setActivity", activity);
            banner = new Banner(activity);
        }

        public BuilderBanner SetPlacementId(string id)
        {
            this.bannerBuilder = this.bannerBuilder.Call<AndroidJavaObject>("setPlacementId", id);
            return this;
        }

        public BuilderBanner SetBannerPosition(BannerPosition bannerPosition)
        {
            bannerBuilder = bannerBuilder.Call<AndroidJavaObject>
                ("setBannerPosition", bannerPosition.EnumToJava());
            return this;
        }

        /// <summary>
        /// Returns the same Banner on every call, and a second call replaces its bannerObject.
        /// </summary>
        public Banner Build()
        {
            banner.bannerObject = bannerBuilder.Call<AndroidJavaObject>("build");

            return banner;
        }
    }
}
