/*
 * Holds the parsed ad-setting response: named settings, each a list of ad types with integer
 * ratios.
 */
using System.Collections.Generic;

/// <summary>
/// Ads config.
/// </summary>
public class AdsConfig
{
	public List<AdsSettingInfo> settings;
}

public class AdsSettingInfo
{
	public string name;
	public List<AdsSettingDetail> adsInfo;
}

public class AdsSettingDetail
{
	public string ads_type;
	public int ratio;
}
