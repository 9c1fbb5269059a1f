/*
 * Holds string ad fields, filled by JsonUtility matching JSON keys to field names.
 */
using UnityEngine;

public class RemoteConfig
{
	public string adEnable;
	public string adIcon;
	public string adDesc;
	public string adURL;
	public string adCount;

	public static RemoteConfig CreateFromJSON(string jsonString)
	{
		return JsonUtility.FromJson<RemoteConfig>(jsonString);
	}
}
