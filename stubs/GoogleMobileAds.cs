// Stand-in for the Google Mobile Ads SDK (AdMob banner and interstitial): the ad service can't be
// had, so each ad keeps whether it is shown or loaded and prints each call.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Center }

	public enum Gender { Male }

	public class AdSize
	{
		public static AdSize MediumRectangle { get { return new AdSize (); } }
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice (string deviceId) { return this; }
			public Builder AddKeyword (string keyword) { return this; }
			public Builder SetGender (Gender gender) { return this; }
			public Builder SetBirthday (DateTime birthday) { return this; }
			public Builder TagForChildDirectedTreatment (bool tagForChildDirectedTreatment) { return this; }
			public Builder AddExtra (string key, string value) { return this; }
			/// <summary>
			/// Every builder setting is dropped and the request carries nothing, unlike the real
			/// builder, which records each setting in the request.
			/// </summary>
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class AdMobAd
	{
		protected readonly string unitId;
		public bool shown, loaded;
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		protected AdMobAd (string unitId) { this.unitId = unitId; }

		/// <summary>
		/// The ad loads inside the call and AdLoaded is raised at once, where the real SDK loads
		/// over the network and may raise AdFailedToLoad.
		/// </summary>
		public void LoadAd (AdRequest request)
		{
			Engine.Print ("[AdMob] " + unitId + " LoadAd");
			loaded = true;
			if (AdLoaded != null)
				AdLoaded (this, EventArgs.Empty);
		}

		public void Show () { shown = true; Engine.Print ("[AdMob] " + unitId + " Show"); }
		public void Destroy () { shown = loaded = false; Engine.Print ("[AdMob] " + unitId + " Destroy"); }
	}

	public class BannerView : AdMobAd
	{
		public BannerView (string unitId, AdSize size, AdPosition position) : base (unitId) { }
		public void Hide () { shown = false; Engine.Print ("[AdMob] " + unitId + " Hide"); }
	}

	public class InterstitialAd : AdMobAd
	{
		public InterstitialAd (string unitId) : base (unitId) { }
		public bool IsLoaded () { return loaded; }
	}
}
