using UnityEngine;

public class ButtonHandler : MonoBehaviour
{


	public void AdYes()
	{
		#if UNITY_ADS || UNITY_IPHONE || UNITY_ANDROID
		GameManager.instance.PlaySFX(GameManager.instance.buttonMenuSFX);
        UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", new UnityEngine.Advertisements.ShowOptions
        {
            resultCallback = result =>
            {
                switch (result)
                {
                    case UnityEngine.Advertisements.ShowResult.Finished:
                        Debug.Log("The ad was successfully shown.");
                        Camera.main.GetComponent<Animator>().SetTrigger("VideoToGame");
                        GameUIScript.instance.FadeIn();
                        Core.instance.Invoke(0.5f, delegate()
                        {
                            Game.instance.Revive();
                            Game.instance.adShowCount ++;
                        });
                        break;
                    case UnityEngine.Advertisements.ShowResult.Skipped:
                        Debug.Log("The ad was skipped before reaching the end.");
                        Camera.main.GetComponent<Animator>().SetTrigger("ToResultFromVideo");
                        break;
                    case UnityEngine.Advertisements.ShowResult.Failed:
                        Debug.LogError("The ad failed to be shown.");
                        Camera.main.GetComponent<Animator>().SetTrigger("ToResultFromVideo");
                        break;
                }
            }
        });
        #endif
    }

	public void AdNo()
	{
		GameManager.instance.PlaySFX( GameManager.instance.buttonMenuSFX );
		Camera.main.GetComponent<Animator>().SetTrigger("ToResultFromVideo");
	}

	public void Restart()
	{
		GameManager.instance.PlaySFX(GameManager.instance.buttonMenuSFX);
		Functions_Native.HideBannerAD();

		Main.instance.gameObject.SetActive(true);
		Game.instance.StartPhase1();
		Camera.main.GetComponent<Animator>().SetTrigger("PauseToMain");
	}

	public void RestartFromGameOver()
	{
		GameManager.instance.PlaySFX(GameManager.instance.buttonMenuSFX);
        Functions_Native.HideBannerAD();
		
        Main.instance.gameObject.SetActive(true);
		Game.instance.StartPhase1();
		Camera.main.GetComponent<Animator>().SetTrigger("ResultToMain");

        if ((Functions_Native.remoteConfig.adEnable != null) && (Functions_Native.remoteConfig.adEnable == "1"))
        {
        	Debug.Log("Should count interstitial ad");
            Functions_Native.ShowInterstitialAd();
        }
	}

	public void Share()
	{
		GameManager.instance.PlaySFX( GameManager.instance.buttonMenuSFX );
		Functions_Native.Share( GameManager.instance.bestScore.ToString(), true );
	}

	public void StartTheGame()
	{
		GameManager.instance.PlaySFX(GameManager.instance.buttonMenuSFX );
		this.gameObject.SetActive(false);
		Camera.main.GetComponent<Animator>().SetTrigger("Start");
	}

	public void PauseGame()
	{
	    PauseUI.instance.UpdateUI();

		if( !Game.instance.isPaused )
		{
			GameManager.instance.PlaySFX(GameManager.instance.buttonMenuSFX );
			GetComponent<Animator>().SetTrigger("Out");
			Game.instance.Pause(true);
			Camera.main.GetComponent<Animator>().SetTrigger("Pause");
		}
	}

	public void ResumeGame()
	{
		GameManager.instance.PlaySFX(GameManager.instance.buttonMenuSFX );
		GetComponent<Animator>().SetTrigger("In");
		Camera.main.GetComponent<Animator>().SetTrigger("PauseEnd");

		Core.instance.Invoke(0.5f, delegate() {
			Game.instance.Pause(false);
		});
	}

	public void Setup()
	{
		GameManager.instance.PlaySFX(GameManager.instance.buttonMenuSFX );
		Main.instance.gameObject.SetActive(false);
		SetupScript.instance.gameObject.SetActive(true);
		Camera.main.GetComponent<Animator>().SetTrigger("ToSetup");
	}

	public void SetupToMain()
	{
		GameManager.instance.PlaySFX(GameManager.instance.buttonMenuSFX );
		Main.instance.gameObject.SetActive(true);
		SetupScript.instance.gameObject.SetActive(false);
		Camera.main.GetComponent<Animator>().SetTrigger("SetupToMain");
	}

	public void GameClear()
	{
        if (!GameManager.instance.isTutorial)
        {
            GetComponent<Game>().Clear();
        } else
        {
            if (GameManager.instance.isTutorial && Game.instance.tutPhase2AllowClear)
            {
                GetComponent<Game>().Clear();
                Game.instance.TutorialClearHandler();
            }
        }
	}

	public void BuyAdFree()
	{
	    Purchaser.instance.callback = delegate ()
	    {
	        GameLayoutScript.instance.AdjustPosition();
	    };

		GameManager.instance.PlaySFX( GameManager.instance.buttonMenuSFX );
		Purchaser.instance.BuyNoAd();
	}

	public void ShowLeaderboard()
	{
		GameManager.instance.PlaySFX( GameManager.instance.buttonMenuSFX );
		if( Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if( !UnityEngine.Social.localUser.authenticated )
			{
				Functions_Native.NativeAlert( "你尚未登陆Game Center" );
			} else {
				UnityEngine.Social.ShowLeaderboardUI();
			}
		} else if( Application.platform == RuntimePlatform.Android )
		{
			using( AndroidJavaClass cls = new AndroidJavaClass( "com.momo.Functions" ) )
			{
				var shown = cls.CallStatic<bool>("ShowLeadboardUI");
				if (!shown)
				{
					GameManager.instance.Alert( "You're not signed in the Google Play Games yet ..." );
				}
			}
		}
	}

	public void Restore()
	{
		GameManager.instance.PlaySFX( GameManager.instance.buttonMenuSFX );
		if( Application.platform == RuntimePlatform.Android ) 
		{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
		} else
		{
			Purchaser.instance.RestorePurchases();	
		}
		
	}

	public void DialogClose()
	{
	    this.gameObject.SetActive(false);
    }
}
