/*
 * Extension and helper methods for shuffling lists and fitting meshes to the camera.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public static class Functions
{
	/// Fisher-Yates shuffling
	public static void Shuffle<T>(this IList<T> list)  
	{  
		var rng = new System.Random();
		int n = list.Count;  
		while (n > 1) {  
			n--;  
			// k ranges over 0..n inclusive, so an element may stay put; lists of zero or one item
			// are untouched.
			int k = rng.Next(n + 1);  
			T value = list[k];  
			list[k] = list[n];  
			list[n] = value;  
		}
	} 

	/// Calculate width, height from renderer bounds with main camera
	public static Vector2 GetFitToScreenScale(GameObject obj)
	{
		var width = obj.GetComponent<MeshRenderer>().bounds.size.x;
		var height = obj.GetComponent<MeshRenderer>().bounds.size.y;

		var worldScreenHeight = Camera.main.orthographicSize * 2f;
		// For example, orthographicSize 5 at 1920x1080 gives height 10 and width about 17.78.
		var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		var scaler = Vector2.zero;
		scaler.x = worldScreenWidth / width;
		scaler.y = worldScreenHeight / height;

		return scaler;
	}
}
