namespace ChartboostSDK
{
#if UNITY_ANDROID || UNITY_IOS

	using UnityEngine;


using OriginalChartboost = Chartboost;

/// <summary>
/// CB status bar behavior.
/// </summary>
public enum CBStatusBarBehavior {
	Ignore        = 0,
	RespectButtons   = 1,
	Respect       = 2
};

/// <summary>
/// CB level type. Full documentation at https://answers.chartboost.com/entries/23927646
/// </summary>
public enum CBLevelType {
	HIGHEST_LEVEL_REACHED  = 1,
	CURRENT_AREA           = 2,
	CHARACTER_LEVEL        = 3,
	OTHER_SEQUENTIAL       = 4,
	OTHER_NONSEQUENTIAL    = 5
};

/// <summary>
/// CB impression error.
/// Contains a list of Chartboost impression errors.
/// </summary>
public enum CBImpressionError {
	Internal                 = 0,
	InternetUnavailable        = 1,
	TooManyConnections         = 2,
	WrongOrientation           = 3,
	FirstSessionInterstitialsDisabled = 4,
	NetworkFailure             = 5,
	NoAdFound                = 6,
	ImpressionAlreadyVisible      = 8,
	NoHostActivity             = 9,
	UserCancellation           = 10,
	InvalidLocation             = 11,
	VideoUnAvailable              = 12,
	VideoIdMissing               = 13,
	ErrorPlayingVideo             = 14,
	InvalidResponse               = 15,
	AssetsDownloadFailure          = 16,
	ErrorCreatingView            = 17,
	ErrorDisplayingView          = 18
};
#endif
}
