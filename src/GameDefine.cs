using UnityEngine;

// Account platform; 4, 6 and 7 are the ids the server lists in GearPlatforms.
public enum ePlatformType
{
	GUEST = 1,
	FACEBOOK = 4,
	GAMECENTER = 6,
	GOOGLEPLAY = 7,
	PC,
}

public enum eMaketType
{
	ANDROID,
	IOS,
}

public enum eCountryType
{
	KR,
}

// Same order as OptionMenu's language toggles.
public enum eLangaugeType
{
	Korean,
	English,
	Chinese1,
	Chinese2,
}

/// <summary>
/// Build settings of the game client (a desktop player build of the Korean live version).
/// </summary>
public class GameDefine
{
	public static bool TestMode = false;
	public static bool ServerLiveVersion = true;
	public static string BuildVersion = "1.1.02";
	public static string AppID = string.Empty;

	public static ePlatformType PlatformType = ePlatformType.PC;
	public static ePlatformType LoginPlatformType = ePlatformType.GUEST;
	public static eMaketType MaketType = eMaketType.ANDROID;
	public static eCountryType CountryType = eCountryType.KR;
	public static eLangaugeType LanaugeType = eLangaugeType.Korean;

	// Tables are read from the downloaded _Binary files.
	public static bool LowDataBinaryLoad = true;

	public static bool PaymentActive = true;
	// Set when the updater reports an App Store review build.
	public static bool IOSTest = false;
	public static bool GamePerformance = true;

	public static string ServerErrorMsg = "서버와의 연결이 원활하지 않습니다.\n잠시후 다시 접속해주세요";

	public static float DefaultTimeScale = 1f;
	public static float CameraDis_Pvp = 16.5f;
	public static int MaxActiveSkillCount = 4;
	public static int PlayerTageHP = 0;
	public static Color UnitRimColor = Color.black;
}
