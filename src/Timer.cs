/*
 * Animates countdown blocks by index and resets them through Animator triggers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Timer : MonoBehaviour
{
	[NonSerialized]
	public int currentIndex;

	public List<GameObject> blocks;

	public void CountDown(int index) {
		// A repeated index does nothing, so CountDown(0) straight after Reset triggers nothing.
		if (currentIndex != index) {
			currentIndex = index;
			var anim = blocks[currentIndex].GetComponent<Animator>();
			anim.SetTrigger("Go");

			// Indices 0 to 4 also get a shadow copy at the block's position, removed by a delayed
			// Core call.
			if (currentIndex < 5) {
				var dotshadow = Instantiate(Game.instance.dotShadow);
				dotshadow.transform.SetParent(blocks[currentIndex].transform.parent);
				dotshadow.transform.localPosition = blocks[currentIndex].transform.localPosition;
				dotshadow.transform.localRotation = blocks[currentIndex].transform.localRotation;
				dotshadow.SetActive(true);
				Core.instance.Invoke(1, () => Destroy(dotshadow));
			}
		}
	}

	public void Reset() {
		currentIndex = 0;
		blocks.ForEach((obj) => {
			var anim = obj.GetComponent<Animator>();
			anim.SetTrigger("Reset");
		});
	}
}
