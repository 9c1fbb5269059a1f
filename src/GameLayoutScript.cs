/*
 * Lowers the timer by 19 units and each game button by 26 units of anchored position, but only
 * when the banner-free flag is set at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameLayoutScript : MonoBehaviour {

		public GameObject timer;
		public GameObject[] buttons;

		public static GameLayoutScript instance;

		private void Awake ()
		{
				instance = this;
		}

		// Use this for initialization
		void Start ()
		{
				if (Core.instance.isBannerFree) {
						AdjustPosition ();
				}
		}

		public void AdjustPosition ()
		{
				Vector2 current = timer.GetComponent<RectTransform> ().anchoredPosition;
				current.y -= 19;
				timer.GetComponent<RectTransform> ().anchoredPosition = current;
		
				// Each shift is relative, so a second call would lower them again.
				for (int i = 0; i < buttons.Length; i++) {
						current = buttons [i].GetComponent<RectTransform> ().anchoredPosition;
						current.y -= 26;
						buttons [i].GetComponent<RectTransform> ().anchoredPosition = current;
				}
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}
}
