using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
#if UNITY_ADS || UNITY_IPHONE || UNITY_ANDROID
using UnityEngine.Advertisements;
#endif

public class Core : MonoBehaviour
{
	public static Core instance;
	public GameObject adDialog;
	public bool isAdReady = false;

	public bool isBannerFree
	{
		set
		{
			PlayerPrefs.SetInt("isBannerFree", 1);
			PlayerPrefs.Save();
		}
		get
		{
			return PlayerPrefs.HasKey("isBannerFree");
		}
	}

	public bool isInterstitialFree
	{
		set
		{
			PlayerPrefs.SetInt("isInterstitialFree", 1);
			PlayerPrefs.Save();
		}
		get
		{
			return PlayerPrefs.HasKey("isInterstitialFree");
		}
	}

	void Awake()
	{
		instance = this;
		Application.targetFrameRate = 60;

		Debug.Log( "Device ID: " + SystemInfo.deviceUniqueIdentifier);

		if( Application.platform == RuntimePlatform.IPhonePlayer )
        {
            UnityEngine.Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    Debug.Log("User GameCenter || Google Play Game Service logged in");
                }
            });
        }

		if( Application.platform == RuntimePlatform.WebGLPlayer 
			|| 
			Application.platform == RuntimePlatform.WP8Player 
			|| 
			Application.platform == RuntimePlatform.WindowsPlayer 
			|| 
			Application.platform == RuntimePlatform.WSAPlayerARM 
			|| 
			Application.platform == RuntimePlatform.WSAPlayerX64 
			|| 
			Application.platform == RuntimePlatform.WSAPlayerX86 
			) {
			isBannerFree = true;
		}

        GetRemoteConfig();
	}

    void Start()
    {
        if (Settings.instance.target == TargetMarket.Amazon)
            Debug.LogWarning("Is targeting Amazon");
    }

    void GetRemoteConfig()
    {
        string platform = Application.platform.ToString();
        string url = Settings.instance.configURL + "?ref=" + Settings.instance.sku + "&platform=" + platform + "";
		StartCoroutine (WWWRequest(url, delegate(string obj)
			{
                // Check if the object is not null
				if(string.IsNullOrEmpty (obj)) return;
                Debug.Log(obj);
                
                try
                {
                    Functions_Native.remoteConfig = RemoteConfig.CreateFromJSON(obj);
                } catch (Exception ex)
                {
                    Debug.Log(ex.ToString());
                }
            }));
    }

	IEnumerator WWWRequest(string url, System.Action<string> callback)
	{
		Debug.Log ("Request: " + url);
		var www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			Debug.Log (www.error);
			yield break;
		}
		string result = www.text;
		if (callback != null) callback(result);
	}
	void Update()
    {
		#if UNITY_ADS || UNITY_IPHONE || UNITY_ANDROID
		if( Time.frameCount % 60 == 0 && Advertisement.isInitialized && Advertisement.IsReady("rewardedVideo") ) {
			isAdReady = true;
		}
		#endif
		if (Input.GetKeyDown(KeyCode.Escape)) Functions_Native.Esc();
    }

	public void Invoke( float time, Action callback)
	{
		StartCoroutine(Delay( time, callback ) );
	}

	IEnumerator Delay( float time, System.Action callback)
	{
		yield return new WaitForSeconds(time);
		callback();
	}

	void MuteMusic( string val )
	{
        if (!GameManager.instance.isMusicOn) return;
        GameManager.instance.masterMixer.SetFloat ("musicVolume", -100f);
	}

	void UnmuteMusic( string val )
	{
        if (!GameManager.instance.isMusicOn) return;
        GameManager.instance.masterMixer.SetFloat ("musicVolume", 0f);
	}
}
