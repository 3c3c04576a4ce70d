// Stand-in for the Nend ad SDK (icon, banner and interstitial ads): the ad service can't be had,
// so each ad object keeps whether it is shown and prints each call.
using System.Collections.Generic;
using NendUnityPlugin.Common;
using NendUnityPlugin.Layout;
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdView : MonoBehaviour
	{
		public bool shown;
		public void Show () { shown = true; Engine.Print ("[Nend] " + name + " Show"); }
		public void Hide () { shown = false; Engine.Print ("[Nend] " + name + " Hide"); }
		/// <summary>
		/// Layout only prints the builder's settings and moves nothing, unlike the real plugin,
		/// which repositions the ad.
		/// </summary>
		public void Layout (NendAdLayoutBuilder builder) { Engine.Print ("[Nend] " + name + " Layout " + builder); }
	}

	public class NendAdIcon : NendAdView { }

	public class NendAdBanner : NendAdView { }

	public class NendAdInterstitial : MonoBehaviour
	{
		public static NendAdInterstitial Instance { get; private set; }

		void Awake ()
		{
			if (Instance == null)
				Instance = this;
		}

		/// <summary>
		/// Load only prints and fetches no ad, unlike the real plugin, which requests one from the
		/// ad network.
		/// </summary>
		public void Load (string apiKey, string spotId) { Engine.Print ("[Nend] interstitial Load " + apiKey + " " + spotId); }
		public void Show (string spotId) { Engine.Print ("[Nend] interstitial Show " + spotId); }
	}
}

namespace NendUnityPlugin.Common
{
	public enum Orientation { VERTICAL }
}

namespace NendUnityPlugin.Layout
{
	public enum ComplexUnit { DIP }

	public class NendAdLayoutBuilder
	{
		protected readonly List<string> settings = new List<string> ();
		public override string ToString () { return string.Join (" ", settings); }
	}

	public class NendAdDefaultLayoutBuilder : NendAdLayoutBuilder
	{
		public NendAdDefaultLayoutBuilder Gravity (int gravity) { settings.Add ("gravity=" + gravity); return this; }
		public NendAdDefaultLayoutBuilder MarginTop (float margin) { settings.Add ("marginTop=" + margin); return this; }
		public NendAdDefaultLayoutBuilder Unit (ComplexUnit unit) { settings.Add ("unit=" + unit); return this; }
	}

	public class NendAdIconLayoutBuilder : NendAdDefaultLayoutBuilder
	{
		public NendAdIconLayoutBuilder Orientation (Orientation orientation) { settings.Add ("orientation=" + orientation); return this; }
		public NendAdIconLayoutBuilder TitleVisible (int tag, bool visible) { settings.Add ("title" + tag + "=" + visible); return this; }
	}
}
