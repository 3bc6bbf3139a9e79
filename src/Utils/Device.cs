/*
 * Builds, on each Session.init, the static device description and identifier that
 * Session.makeApiRequest attaches to every API request.
 */
using System;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace App.Portable.Utils
{
	public class Device
	{
		static public JObject deviceInfo;
		static public string deviceId;

		public static void init()
		{
			deviceInfo = new JObject();
			deviceInfo.Add("appVersion", "10067");
			deviceInfo.Add("appBuild", "2021-10-31 01:00");
			deviceInfo.Add("pdaMaker", DeviceInfo.Manufacturer);
			deviceInfo.Add("pdaModel", DeviceInfo.Model);
			deviceInfo.Add("pdaBuild", DeviceInfo.Idiom.ToString());
			deviceInfo.Add("pdaDesign", DeviceInfo.DeviceType.ToString());
			deviceInfo.Add("pdaProduct", DeviceInfo.Name);
			deviceInfo.Add("pdaOS", DeviceInfo.Platform.ToString());
			// Only the Revision component of the OS version is sent here; the full version text
			// goes in pdaSDK.
			deviceInfo.Add("pdaVersion", DeviceInfo.Version.Revision);
			deviceInfo.Add("pdaSDK", DeviceInfo.VersionString);

			deviceId = "XXX-SN";
        }
	}
}
