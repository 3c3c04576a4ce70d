/*
 * Creates one Google Mobile Ads banner and one interstitial, loads both with requests from
 * createAdRequest, and offers show, hide and destroy calls for each. Init requests both ads, and
 * Start shows and then hides the banner. Every ad event is wired to a handler that only prints a
 * message. The show, hide and destroy methods use the fields without null checks, so they need
 * RequestBanner or RequestInterstitial to have run first, or they throw NullReferenceException.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class GoogleAdMobHandler : MonobehavourSingleton<GoogleAdMobHandler>
{
	/// <summary>
	/// Set by _RequestBanner as a medium rectangle placed at screen center.
	/// </summary>
	private BannerView bannerView;

	private InterstitialAd interstitial;

	protected override void Init()
	{
		RequestBanner();
		RequestInterstitial();
	}

	public void Start()
	{
		// Showing then hiding leaves the banner hidden until a later ShowBanner call.
		ShowBanner();
		HideBanner();
	}

	public void RequestBanner()
	{
		_RequestBanner();
	}

	public void ShowBanner()
	{
		bannerView.Show();
	}

	public void HideBanner()
	{
		bannerView.Hide();
	}

	public void DestroyBanner()
	{
		bannerView.Destroy();
	}

	public void RequestInterstitial()
	{
		_RequestInterstitial();
	}

	public void ShowInterstitial()
	{
		// Shows only once IsLoaded is true; otherwise the call just prints, and no new load is
		// started.
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
		}
		else
		{
			print("Interstitial is not ready yet.");
		}
	}

	public void DestroyInterstitial()
	{
		interstitial.Destroy();
	}

	private void _RequestBanner()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		bannerView = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.Center);
		bannerView.AdLoaded += HandleAdLoaded;
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdOpened += HandleAdOpened;
		bannerView.AdClosing += HandleAdClosing;
		bannerView.AdClosed += HandleAdClosed;
		bannerView.AdLeftApplication += HandleAdLeftApplication;
		bannerView.LoadAd(createAdRequest());
	}

	private void _RequestInterstitial()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		// A fresh InterstitialAd on each call, with its handlers attached before LoadAd so they
		// are in place for its load events.
		interstitial = new InterstitialAd(adUnitId);
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		interstitial.LoadAd(createAdRequest());
	}

	private AdRequest createAdRequest()
	{
		// Each ad gets a new request with the same test devices, keyword, targeting values and
		// extra.
		return new AdRequest.Builder().AddTestDevice(AdRequest.TestDeviceSimulator).AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
			.AddKeyword("game")
			.SetGender(Gender.Male)
			.SetBirthday(new DateTime(1985, 1, 1))
			.TagForChildDirectedTreatment(tagForChildDirectedTreatment: false)
			.AddExtra("color_bg", "9B30FF")
			.Build();
	}

	/// <summary>
	/// The handlers below only log; none of them changes state or retries a load.
	/// </summary>
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		print("HandleAdLoaded event received.");
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}

	private void HandleAdClosing(object sender, EventArgs args)
	{
		print("HandleAdClosing event received");
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print("HandleInterstitialLoaded event received.");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}

	private void HandleInterstitialClosing(object sender, EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("HandleInterstitialClosed event received");
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}
}
