/*
 * Holds static ad settings per platform for other scripts to read without an instance: ad unit and
 * placement identifiers, app identifiers and versions, an in-app purchase identifier, and an
 * interval value. EscenasSinBanner lists scenes without a banner, by the same scene names
 * MenuLevelsScript passes to SceneManager.LoadScene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class CommonADS : MonoBehaviour {

	public static string ANDROIDBannerID = "ANDROID_BANNER_AD_UNIT_ID";
	public static string ANDROIDInterstitialID = "ANDROID_INTERSTITIAL_AD_UNIT_ID";
	public static string ANDROIDIncentivadoID = "";
	public static string ANDROIDNativoID = "";
	public static string ANDROIDFacebookBannerID = "ANDROID_FACEBOOK_BANNER_PLACEMENT_ID";
	public static string ANDROIDFacebookInterstitialID = "ANDROID_FACEBOOK_INTERSTITIAL_PLACEMENT_ID";
	public static string ANDROIDFacebookNativoID = "";
	public static string ANDROIDAppID = "5256";
	public static string ANDROIDAppVersion = "2";


	public static string IOSBannerID = "";
	public static string IOSInterstitialID = "";
	public static string IOSIncentivadoID = "";
	public static string IOSNativoID = "";
	public static string IOSFaceBannerID = "";
	public static string IOSFaceInterstitialID = "";
	public static string IOSFacebookNativoID = "";
	public static string IOSAppID = "5255";
	public static string IOSAppVersion = "2";
	public static string IOSNoAdsID = "com.evteria.worldcup.noads";


    public static Vector3Int fechaAparicionBotonMoreApps = new Vector3Int(01, 01, 2018);


	//Sin banner las escenas que estan en este array
	public static string[] EscenasSinBanner = { "Shop_Ropa", "Splash" };

    public static int tiempoEntreInters = 60;

}
