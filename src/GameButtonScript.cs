/*
 * Toggles one piece button between its selected and unselected sprite and holds the piece that
 * Game reads from word.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameButtonScript : MonoBehaviour {

		public GameObject text;
		public string word;
		public Sprite enableSprite;
		public Sprite disableSprite;

		private bool isDisable;

		public void SetText (string val)
		{
				text.GetComponent<Text> ().text = val;
				word = val;
		}

		public bool Handle ()
		{
				isDisable = !isDisable;
		
				if (isDisable) {
						GetComponent<Image> ().sprite = disableSprite;
				} else {
						GetComponent<Image> ().sprite = enableSprite;
				}
				// True means the button is now selected.
				return isDisable;
		}

		public void Reset ()
		{
				isDisable = false;
				GetComponent<Image> ().sprite = enableSprite;
		}
}
