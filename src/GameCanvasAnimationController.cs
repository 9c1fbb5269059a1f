using UnityEngine;
using UnityEngine.Events;

public class GameCanvasAnimationController : MonoBehaviour {


		public static GameCanvasAnimationController instance;

		void Start ()
		{
				// Set in Start, so it is null during other objects' Awake.
				instance = this;
		}

		// Update is called once per frame
		void Update ()
		{
		
		}
}
