/*
 * Runs the splash scene, which sets up the ad SDK and moves on to scene 1 by one of two paths. If
 * the SDK raises onFinish, HandleOnFinish may show a start interstitial, cancels the six-second
 * fallback and loads scene 1 after 0.7 seconds. Otherwise the fallback unsubscribes the handler
 * and loads scene 1 itself.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using SDK.Api;
using UnityEngine.SceneManagement;

public class splControl : MonoBehaviour {
	public InterstitialAdControl interAdControl;
	private Coroutine networkErrorRoutine;
	// Use this for initialization
	void Awake () {
		ConstantSdk.sdkControl = new SDK.Api.SDKControl();
		ConstantSdk.sdkControl.setDefaultAdsAllParam("fb", "YOUR_FB_INTERSTITIAL_PLACEMENT_ID", 1, 1, 30, 0, 0, 0);
		ConstantSdk.sdkControl.setDefaultAds("banner", "fb", "YOUR_FB_BANNER_PLACEMENT_ID", 1, 1, 0, 0, 0, 0);
		ConstantSdk.sdkControl.setDefaultAds("default", "admob", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID", 1, 1, 0, 0, 0, 0);
		ConstantSdk.sdkControl.setDefaultAds("default_banner", "admob", "YOUR_ADMOB_BANNER_UNIT_ID", 1, 1, 0, 0, 0, 0);

		// Subscribed before startSDK, so a finish raised during startup still reaches the handler.
		ConstantSdk.sdkControl.onFinish += HandleOnFinish;
		ConstantSdk.sdkControl.startSDK();

		interAdControl = new InterstitialAdControl ();
		interAdControl.setAdListener ();

        // The handle is kept so HandleOnFinish can cancel this fallback; without that, scene 1
        // could load twice.
        networkErrorRoutine = StartCoroutine(RunGameonNetWorkError());
    }
	void Start () {
		if (Advertisement.isSupported)
		{
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
		}
	}

    #region run game on NetworkError
    IEnumerator RunGameonNetWorkError() {
        yield return new WaitForSeconds(6f);
        // The splash goes with this load; a late onFinish must not reach it.
        ConstantSdk.sdkControl.onFinish -= HandleOnFinish;
        SceneManager.LoadScene(1);

    }
    #endregion
    IEnumerator StartGame() {

		yield return new WaitForSeconds (0.7f);
		SceneManager.LoadScene (1);
	}
	public void HandleOnFinish(object sender, System.EventArgs args ) {
		// GetInt returns 0 for a missing key, so the ad shows unless removeAds holds a non-zero
		// value.
		if(PlayerPrefs.GetInt("removeAds") == 0) {

			interAdControl.loadAndShowAds("start_app");
		}
		ConstantSdk.sdkControl.loadExitAds ();
        if (networkErrorRoutine != null) {
            StopCoroutine(networkErrorRoutine);
        }
        StartCoroutine(StartGame());

	}
}
