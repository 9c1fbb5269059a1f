/*
 * Drives an ad popup: SetText fills its label, LoadIcon downloads an image and shows it as the
 * icon sprite, and DownloadBtn hides the popup before opening adURL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AdDialog : MonoBehaviour
{
	public GameObject text;
	public GameObject icon;
	/// <summary>
	/// NonSerialized keeps adURL out of the inspector and saved scene data, so code must assign it
	/// before DownloadBtn runs.
	/// </summary>
	[NonSerialized]
	public string adURL;

    public void SetText( string str )
    {
        text.GetComponent<UnityEngine.UI.Text>().text = str;
    }

	public void DownloadBtn()
	{
		this.gameObject.SetActive( false );
		Functions_Native.OpenAdURL( adURL );
	}

	public void CloseBtn()
	{
		this.gameObject.SetActive( false );
	}

	public void LoadIcon(string url)
	{
		StartCoroutine (WWWRequest(url, delegate(Texture obj)
			{
				Texture2D tex = obj as Texture2D;
				Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f,0.5f), 1.0f);
				icon.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
			}));
	}

	IEnumerator WWWRequest (string url, System.Action<Texture> callback)
	{
		Debug.Log ("Request: " + url);
		var www = new WWW(url);
		yield return www;
		// On a failed request the callback is never called, so the icon keeps its current sprite.
		if (www.error != null)
		{
			Debug.Log (www.error);
			yield break;
		}
		Texture tex = www.texture;
		if (callback != null) callback(tex);
	}
}
