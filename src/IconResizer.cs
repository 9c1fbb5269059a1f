/*
 * When the process flag is ticked, resamples the icon into each listed square size and writes it
 * as a PNG under persistentDataPath, logging each path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[ExecuteInEditMode]
public class IconResizer : MonoBehaviour
{
	public Texture2D icon;
	public bool process;

	[NonSerialized]
	public List<int> sizes = new List<int>()
	{
		180, 152, 144, 120, 114, 76, 72, 57,
		192, 
		86, 48, 36,
		512, 
		256,
		128,
		32,
		16,
		117,
		96,
		167
	};

	Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
	{
		var result = new Texture2D(targetWidth, targetHeight, source.format, false);

		for (int i = 0; i < result.height; ++i)
		{
			for (int j = 0; j < result.width; ++j)
			{
				// Normalized coordinates map each target pixel back onto the source; for example,
				// j=64 of width 128 samples u=0.5.
				var newColor = source.GetPixelBilinear((float) j / result.width, (float) i / result.height);
				result.SetPixel(j, i, newColor);
			}
		}

		result.Apply();
		return result;
	}

	void Update() {
		if (this.process) {
			this.process = false;
			this.sizes.ForEach((size) => {
				Texture2D newTexture = this.ScaleTexture(icon, size, size);
				var path = Application.persistentDataPath + "/" + size + ".png";
				var pngData = newTexture.EncodeToPNG();
				File.WriteAllBytes(path, pngData);
				// Each resized texture is freed once written, since nothing else destroys it.
				DestroyImmediate(newTexture);
				Debug.Log(path);
			});
		}
	}
}
