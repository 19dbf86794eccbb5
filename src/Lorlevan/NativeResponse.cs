/*
 * Holds a parsed native ad and copies its links and impression trackers into a Java
 * NativeResponse, so display and click events can be reported through Java. fromByteArray splits
 * the payload into length-prefixed fields, decodes each one, then fills androidModel.
 * OnNativeAdDisplay and OnNativeAdClick just call into that Java object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Lorlevan
{
    public class NativeResponse
    {
        public string Version { get; internal set; }
        internal string Jstracker { get; set; }
        public AssetsDM AssetsDM { get; internal set; }
        internal string[] Imptrackers { get; set; }
        internal Links Links = new Links();

        /// <summary>
        /// The Java NativeResponse that display and click events are reported through: the one
        /// the listener got, or a new one per instance that fromByteArray fills.
        /// </summary>
        internal AndroidJavaObject androidModel = new AndroidJavaObject("agency.lorlevan.sdk.NativeResponse");

        public void OnNativeAdDisplay()
        {
            androidModel.Call("onNativeAdDisplay");
        }

        public void OnNativeAdClick()
        {
            androidModel.Call("onNativeAdClick");
        }

        public string GetRedirectUrl()
        {
            return Links.Url;
        }

        /// <summary>
        /// Needs at least six fields, in this order: version, links, JS tracker, assets block, then
        /// two impression tracker fields; extra fields are ignored.
        /// </summary>
        public static NativeResponse fromByteArray(byte[] d)
        {
            NativeResponse model = new NativeResponse();
            List<byte[]> dataBytes = UtilitiesDM.parseToByteArray(d);

            string version = Encoding.UTF8.GetString(dataBytes[0]);
            Links links = LinkParser.Parse(dataBytes[1]);
            string jstracker = Encoding.UTF8.GetString(dataBytes[2]);

            AssetsDM assetsEntity = AssetsDM.fromByteArray(dataBytes[3]);

            List<string> listOfImptrackers = new List<string>();
            // Each tracker field is kept only when non-empty, so two non-empty fields give an
            // array of 2, and one empty field gives 1. These two decode with Encoding.Default,
            // while the other text fields use UTF-8.
            if (dataBytes[4] != null && dataBytes[4].Length > 0)
            {
                listOfImptrackers.Add(Encoding.Default.GetString(dataBytes[4]));
            }
            if (dataBytes[5] != null && dataBytes[5].Length > 0)
            {
                listOfImptrackers.Add(Encoding.Default.GetString(dataBytes[5]));
            }

            model.AssetsDM = assetsEntity;
            model.Imptrackers = listOfImptrackers.ToArray();
            model.Jstracker = jstracker;
            model.Links = links;
            model.Version = version;


            // The Java side gets its own Links built from the parsed values, so later changes to
            // model.Links are not copied over.
            var androidLink = new AndroidJavaObject("agency.lorlevan.sdk.Links");

            androidLink.Call("setClicktrackers",model.JavaArrayFromCS(links.Clicktrackers));
            androidLink.Call("setUrl",links.Url);

            model.androidModel.Call("setLinks", androidLink);
            model.androidModel.Call("setImptrackers",model.JavaArrayFromCS(listOfImptrackers.ToArray()));

            return model;
        }
        /// <summary>
        /// Builds a Java String[] through java.lang.reflect.Array: newInstance sizes it, then each
        /// element is set to a new java.lang.String. An empty input yields a zero-length array.
        /// </summary>
        AndroidJavaObject JavaArrayFromCS(string[] values)
        {
            AndroidJavaClass arrayClass = new AndroidJavaClass("java.lang.reflect.Array");
            AndroidJavaObject arrayObject = arrayClass.CallStatic<AndroidJavaObject>("newInstance", new AndroidJavaClass("java.lang.String"), values.Length);
            for (int i = 0; i < values.Length; ++i)
            {
                arrayClass.CallStatic("set", arrayObject, i, new AndroidJavaObject("java.lang.String", values[i]));
            }
            return arrayObject;
        }
    }
}
