/*
 * Runs in edit mode, holding a text asset, flag and colors.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ColorParser : MonoBehaviour
{
	public TextAsset text;
	public bool execute;
	public List<Color> output;

	void Update() {
		
	}
}
