using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
	public static Tutorial instance;

	public List<GameObject> textList;
	public GameObject hand;

	int currentIndex = -1;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Every hint is hidden only after the first frame has rendered.
	/// </summary>
	IEnumerator Start() {
		yield return new WaitForEndOfFrame();

		textList.ForEach((obj) => {
			obj.SetActive(false);
		});
	}

	public void Show(int index) {
		// Make it visible only when it's going to show
		textList[index].SetActive(true);

		var text = textList[index].GetComponent<Text>();

		// Set text to visible slowly
		var color = text.color;
		// The hint fades in from alpha 0 to 1 over 0.25 seconds, even when it is already the
		// current one.
		var targetColor = color;
		color.a = 0.0f;
		targetColor.a = 1;
		text.color = color;

		Go.to(text, 0.25f, new GoTweenConfig().colorProp("color", targetColor));

		// Do nothing if it's initial
		if (currentIndex == -1) {
			currentIndex = index;
			return;
		}

		// If new text is same as current text, do nothing
		if (index == currentIndex) {
			return;
		}

		// If new text is different from current, fade out current text
		var currentText = textList[currentIndex].GetComponent<Text>();

		// The old hint fades to the new hint's colour at alpha 0.
		Go.to(currentText, 0.25f, new GoTweenConfig().colorProp("color", color));

		currentIndex = index;
	}

	/// <summary>
	/// currentIndex is kept, so a later Show still fades this hint out.
	/// </summary>
	public void End() {
		if (currentIndex == -1) {
			return;
		}

		var text = textList[currentIndex].GetComponent<Text>();

		var color = text.color;
		color.a = 0.0f;

		Go.to(text, 0.25f, new GoTweenConfig().colorProp("color", color));
	}
}
