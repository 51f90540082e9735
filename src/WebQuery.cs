/*
 * Runs web requests as coroutines on the GameManager object: sendQuery returns the response text,
 * and downloadSprite turns a downloaded image into a Sprite. Both raise running before starting,
 * and every exit path of the coroutine lowers it. A caller passing blockMultiTask is therefore
 * skipped while any request, blocking or not, is in flight. Success callbacks are called without a
 * null check, while error callbacks may be null.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class WebQuery : MonoBehaviour
{
	// The requests under way, counted from the call that starts each one.
	int running = 0;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	public static WebQuery getInstance()
	{
		return GameObject.Find("GameManager").GetComponent<WebQuery>();
	}
	
	public void sendQuery(string url, Action<string> successCallback, Action<string> errorCallback, bool blockMultiTask)
	{
		// A skipped call invokes neither callback.
		if(blockMultiTask && running > 0)
		{
			print("Skipping query...");
			return;
		}
		running++;
		StartCoroutine(webCoroutine(url, successCallback, errorCallback, blockMultiTask));
	}

	public void downloadSprite(string url, Action<Sprite> successCallback, Action<string> errorCallback, bool blockMultiTask)
	{
		if(blockMultiTask && running > 0)
		{
			print("Skipping query...");
			return;
		}
		running++;
		StartCoroutine(downloadImage(url, successCallback, errorCallback, blockMultiTask));
	}

	IEnumerator webCoroutine(string url, Action<string> successCallback, Action<string> errorCallback, bool blockMultiTask)
	{
		yield return new WaitForSeconds(0.01f); //so queries don't override others
		// When the device reports no network, the error callback gets a message and no request is
		// made.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			float time = Time.time;
			WWW www = new WWW(url);

			while(!www.isDone)
			{
				// Measured with Time.time, which is scaled game time, so the 7 s limit stretches
				// if timeScale is lowered.
				if(Time.time - time > 7)
				{
					print("Connection timeout - "+url);
					www.Dispose();
					www = null;
					if(errorCallback != null)
						errorCallback("internet not available");
					running--;
					yield break;
				}
				yield return null;
			}
				
			yield return www;
			
			if (www.error == null)
			{
				Debug.Log("Query info: "+www.text+". Time: "+(Time.time - time));
				successCallback(www.text);
			}
			else
			{
				Debug.Log("Query fail: " + www.error);
				if(errorCallback != null)
					errorCallback(www.error);
				// running stays raised for 0.1 s after a failure, so blocking calls are still
				// skipped during that pause.
				yield return new WaitForSeconds(0.1f);
			}
			www.Dispose();
			www = null;
			running--;
		}
		else
		{
			Debug.Log("Query fail. Internet is not available.");
			if(errorCallback != null)
				errorCallback("internet not available");
			running--;
		}
	}

	IEnumerator downloadImage(string url, Action<Sprite> successCallback, Action<string> errorCallback, bool blockMultiTask)
	{	
		yield return new WaitForSeconds(0.01f);
		print("Downloading image from "+url);
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			float time = Time.time;
			WWW www = new WWW(url);

			while(!www.isDone)
			{
				// Images get 8 s rather than 7.
				if(Time.time - time > 8)
				{
					print("Connection timeout - "+url);
					www.Dispose();
					www = null;
					if(errorCallback != null)
						errorCallback("internet not available");
					running--;
					yield break;
				}
				yield return null;
			}
			
			yield return www;
			
			if (www.error == null)
			{
				// Each read of www.texture makes a new texture, so it is read once.
				Texture2D texture = www.texture;
				if(texture != null)
				{
					Debug.Log("Image downloaded. Time: "+(Time.time - time));

					Rect rec = new Rect(0,0, texture.width, texture.height);
					// Pivot (0,0) is the bottom-left corner and one pixel maps to one unit, so a
					// 256×128 image gives a 256×128-unit sprite.
					Sprite sprite = Sprite.Create(texture, rec, new Vector2(0,0), 1);

					successCallback(sprite);
				}
				else
				{
					// A request that succeeded but gave no texture is reported as an error.
					if(errorCallback != null)
						errorCallback("no image in this url");
				}
			}
			else
			{
				Debug.Log("Query fail: " + www.error);
				if(errorCallback != null)
					errorCallback(www.error);
				yield return new WaitForSeconds(0.1f);
			}
			www.Dispose();
			www = null;
			running--;
		}
		else
		{
			Debug.Log("Query fail. Internet is not available.");
			if(errorCallback != null)
				errorCallback("internet not available");
			running--;
		}
	}
}
