/*
 * Holds game-wide flags and the crash reason as statics, and through the instance set in Awake,
 * the scene's toast and message texts. Toast shows its text for three seconds, and Update counts
 * that timer down and clears the text when it runs out. disableUI hides the advert button and also
 * hides adverts unless ads are disabled.
 */
using UnityEngine;

public class Persistent : MonoBehaviour
{
	public static Persistent self;
	
	public static bool analogue = false;
	public static bool debugTilt = false;
	public static bool disableIAS = false;
	public static bool disableAds = false;
	public static bool disableHints = false;
	public static bool inEditor = false;
	public static bool testing = false;
	public static bool shownRateScreen = false;
	
	public const int CRASH_REASON_TOOCLOSE = 0;
	public const int CRASH_REASON_ROUGH_LANDING = 1;
	public const int CRASH_REASON_OUT_OF_MISSILES = 2;
	public const int CRASH_REASON_OOB = 3;
	/// <summary>
	/// Motorcycle_Controller sets this to CRASH_REASON_ROUGH_LANDING just before calling
	/// LevelCrash; it keeps its last value until written again.
	/// </summary>
	public static int crash_reason = CRASH_REASON_TOOCLOSE;
	
	public static float toastTimer = 0;
	
	public Camera secondCamera;
	public GameObject radar_quad;
	public GameObject velo_quad;
	public GameObject arrow_quad;
	public Material material_select_lock;
	public Material materials_select_blank;
	public Material material_select_one;
	public Material material_select_two;
	public Material material_select_full;
	public GUIText toastText;
	public GUIText messageText;
	
	void Awake()
	{
		self = this;
	}
	
	void Start()
	{
		// The advert button shows only once an advert is in.
		AdvertButton.hide();
	}
	
	void Update()
	{
		if (toastTimer > 0)
		{
			toastTimer -= Time.deltaTime;
			// The <= test catches a frame that overshoots zero, and resetting to 0 stops further
			// counting.
			if (toastTimer <= 0)
			{
				toastTimer = 0;
				toastText.text = string.Empty;
			}
		}
	}
	
	public static bool isMobile()
	{
		// True only on Android and iOS players.
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}
	
	public void disableUI()
	{
		AdvertButton.hide();
		if (!disableAds)
		{
			AdHandler.hideAdverts();
		}
	}
	
	public static void Toast(string text)
	{
		self.toastText.text = text;
		toastTimer = 3;
	}
	
	public static void setText(string text)
	{
		self.messageText.text = text;
	}
	
	public static void doHintPause()
	{
		BatteryIndicator.hideAll();
	}
	
	public static void checkEscapeKeyForExitScreen()
	{
		// Opens the back screen only when it isn't already showing, so a second Escape press does
		// nothing.
		if (Input.GetKeyDown(KeyCode.Escape) && !Menu_Ingame.self.backScreen.activeSelf)
		{
			Menu_Ingame.showBackScreen();
		}
	}
}
