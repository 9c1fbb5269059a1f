/*
 * Developer switches that run in edit and play mode. Inspector booleans are checked every Update
 * and each one fires a single action: wiping saved data, setting the ad-free PlayerPrefs flags, or
 * spawning a fading sprite at each left click. A static instance, set in Awake, lets other code
 * toggle the banner or run the wipe.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

[ExecuteInEditMode]
public class DevController : MonoBehaviour {
	public static DevController instance;

	public GameObject banner;

	public bool deleteSaved;
	public bool adFree;
	public bool enableClickEffect;
	public Sprite knob;

	void Awake() {
		// A later instance's Awake overwrites this reference.
		instance = this;
	}

	public void ShowBanner() {
		banner.SetActive(true);
	}

	public void HideBanner() {
		banner.SetActive(false);
	}

	public void ClearAll() {
		// PlayerPrefs init
		PlayerPrefs.DeleteAll();
		// GameCenter
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			GameCenterPlatform.ResetAllAchievements(null);
		}
		// Directory of persistentDataPath init
		var directoryInfo = new System.IO.DirectoryInfo(Application.persistentDataPath);
		var files = directoryInfo.GetFiles();
		foreach (var file in files) {
			file.Delete();
		}
		var dirs = directoryInfo.GetDirectories();
		foreach (var dir in dirs) {
			// Passing true deletes each subdirectory along with its contents.
			dir.Delete(true);
		}
	}

	void Update() {
		if (deleteSaved == true) {
			// The flag is cleared before acting, so each tick runs the wipe once.
			deleteSaved = false;
			ClearAll();
		}

		if (adFree == true) {
			adFree = false;
			PlayerPrefs.SetInt("isBannerFree", 1);
			PlayerPrefs.SetInt("isInterstitialFree", 1);
		}

		if (enableClickEffect == true && Input.GetMouseButtonDown(0)) {
			var click = new GameObject();
			var renderer = click.AddComponent<SpriteRenderer>();
			renderer.sprite = knob;		
			renderer.sortingOrder = 10000;
			click.transform.localScale = new Vector2(300, 300);
			var pos = (Vector2)Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
			click.transform.position = pos;

			// The sprite fades to transparent over half a second, then the temporary object is
			// destroyed.
			Go.to(renderer, 0.5f, new GoTweenConfig().colorProp("color", Color.clear).onComplete((obj) => {
				Destroy(click);
			}));
		}
	}
}
