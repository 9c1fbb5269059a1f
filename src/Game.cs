/*
 * Runs the timed piece-to-word round loop and its scripted tutorial. StartPhase1 resets score,
 * timer and index, shuffles the shared question database and loads the first question. StartPhase2
 * then either starts live play or opens the tutorial popups. NextQuestion spreads the shuffled
 * pieces over the buttons and keeps their correct order in correctWords. ButtonHandler builds the
 * input text from toggled buttons and checks it once it reaches four characters. isPaused gates
 * input, Clear and the countdown, and Update calls GameOver when time runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// result is the answer shown in placeTextRight; letters are its pieces in the order they must be
/// entered.
/// </summary>
[System.Serializable]
public class Question {
		public string result;
		public List<string> letters = new List<string> ();
}

public class Game : MonoBehaviour {

		public static Game instance;

		public static bool isStarted;
		/// <summary>
		/// Starts true, so buttons and countdown do nothing until StartPhase2, TutorialStep1,
		/// Revive or Reset clears it.
		/// </summary>
		public bool isPaused = true;

		/// <summary>
		/// Seconds after a correct answer before the place animator gets its "Reset" trigger.
		/// </summary>
		private const float nextQuestionSpan = 1.75f;

		/// <summary>
		/// NextQuestion writes the pieces to buttons by index, so this list needs at least as many
		/// entries as a question has letters.
		/// </summary>
		public List<GameObject> buttons;

		public GameObject inputText;
		public GameObject placeTextRight;
		public GameObject place;
		public GameObject scoreText;
		public int score;
		private int currentIndex;
		private Question currentQuestion;
		/// <summary>
		/// The expected sequence, compared character by character with the input text once it is
		/// four long.
		/// </summary>
		private List<string> correctWords;

		//countdown
		private const float defaultRoundTime = 11f;
		/// <summary>
		/// Seconds left in the round; Update floors it for display, so 10.4 shows as 10.
		/// </summary>
		private float time;
		public GameObject timer;

		//right
		public GameObject particle;


		/// <summary>
		/// GameOver takes the video route only while this is below 1.
		/// </summary>
		public int adShowCount;
		public GameObject scoreEffect;
		public GameObject dotShadow;

		private bool isTutorial;
		/// <summary>
		/// True during the first guided question, where only the next button named in hand1Order is
		/// accepted.
		/// </summary>
		private bool isHand1;
		private bool isTutPhase2;//set true after hand1 end
		private int hand1Index;
		private string[] hand1Order;
		/// <summary>
		/// Once set in tutorial phase 2, ButtonHandler ignores every press, leaving Clear as the
		/// only action.
		/// </summary>
		public bool tutPhase2AllowClear;
		/// <summary>
		/// Set when the tutorial finishes, so the next NextQuestion shows the last popup, starts
		/// music and unpauses after 3 seconds.
		/// </summary>
		private bool tutNextRoundPlayMusic;

		private void Awake ()
		{
				instance = this;
		}

		// Use this for initialization
		void Start ()
		{
				StartPhase1 ();
		}

		public void StartPhase1 ()
		{
				//Check tutorial mode
				if (GameManager.instance.isTutorial) {
						isTutorial = true;
						isHand1 = true;
				}
				//starting: config game to play first game 
				currentIndex = 0;
				adShowCount = 0;
				time = defaultRoundTime;
				correctWords = new List<string> ();
				inputText.GetComponent<Text> ().text = string.Empty;
				score = 0;
				UpdateScore ();
				//shuffle question
				Functions.Shuffle (GameManager.instance.database);
				NextQuestion ();
				timer.GetComponent<Timer> ().Reset ();
				inputText.GetComponent<Text> ().text = string.Empty;
				buttons.ForEach (obj => {
						obj.GetComponent<GameButtonScript> ().Reset ();
				});
		}

		void TutorialStep1 ()
		{
				Tutorial.instance.Show (1);
				isPaused = false;
				Tutorial.instance.hand.GetComponent<Animator> ().SetTrigger ("1");//start first hand
		}

		public void TutorialClearHandler ()
		{
				isTutPhase2 = false;
				Tutorial.instance.Show (5);
				Tutorial.instance.hand.SetActive (false);
		}

		/// <summary>
		/// Triggers use 1-based names: after the first correct press hand1Index is 1, so trigger
		/// "2" plays.
		/// </summary>
		void PlayNextHandAnim ()
		{
				Tutorial.instance.hand.GetComponent<Animator> ().SetTrigger ((hand1Index + 1).ToString ());
		}

		public void StartPhase2 ()
		{
				if (!isTutorial) {
						isPaused = false;
						Functions_Native.ShowBannerAD ();
						GameUIScript.instance.gameObject.SetActive (true);
						GameUIScript.instance.FadeIn ();
						GameManager.instance.PlayMusic (Music.Game);
				}
				
				
				if (isTutorial) {
						// Matched against button.name in ButtonHandler, one entry per step of the
						// first hand.
						hand1Order = new string[]{ "WordBtnA", "WordBtnC", "WordBtnB", "WordBtnD" };
						Tutorial.instance.Show (0);//first popup, explain rules, then start tut
				
						Core.instance.Invoke (2.5f, () => {
								
								TutorialStep1 ();
						});
				
				}
		}

		void NextQuestion ()
		{

				// Runs once, right after the tutorial's final correct answer.
				if (tutNextRoundPlayMusic) {
						isPaused = true;
						Tutorial.instance.Show (6);
						GameManager.instance.PlayMusic (Music.Game);
						tutNextRoundPlayMusic = false;
						Core.instance.Invoke (3, () => {
								isPaused = false;
								Tutorial.instance.End ();
								GameUIScript.instance.gameObject.SetActive (true);
								GameUIScript.instance.FadeIn ();
								Functions_Native.ShowBannerAD ();
						});
				}

				// The database question is read and the index advanced even when a tutorial
				// question replaces it below.
				currentQuestion = GameManager.instance.database [currentIndex];
				//hard code for phase2, when countdown finish
				if (isTutPhase2) {
						Tutorial.instance.Show (3);
						Debug.LogWarning ("check out");
						currentQuestion = new Question () {
								result = "游戏",
								letters = new List<string> (){ "氵", "斿", "又", "戈" }
						};
				}

				currentIndex++;

				// Wraps the index, so with 10 questions the one after index 9 is index 0.
				if (currentIndex == GameManager.instance.database.Count) {
						currentIndex = 0;
				}
			
				//get correct word 
				correctWords.Clear ();
				// A separate copy is shuffled for display, so correctWords keeps the original
				// order.
				List<string> letters = new List<string> ();
				for (int i = 0; i < currentQuestion.letters.Count; i++) {
						correctWords.Add (currentQuestion.letters [i]);
						letters.Add (currentQuestion.letters [i]);
				}
				Functions.Shuffle (letters);
			

				//space letters to buttons
				for (int i = 0; i < currentQuestion.letters.Count; i++) {
						buttons [i].GetComponent<GameButtonScript> ().SetText (letters [i]);
				}

				//hardcode Hand1, custom right word(4), custom butons
				if (isHand1) {
						currentQuestion = new Question () {
								result = "妹妹",
								letters = new List<string> (){ "女", "女", "未", "未" }
						};
						letters = new List<string> (){ "女", "未", "女", "未" };
						correctWords.Clear ();

						for (int i = 0; i < currentQuestion.letters.Count; i++) {
								correctWords.Add (letters [i]);
								buttons [i].GetComponent<GameButtonScript> ().SetText (currentQuestion.letters [i]);
						}
			
				}

				placeTextRight.GetComponent<Text> ().text = currentQuestion.result;
		}

		public void Clear ()
		{
				// Clearing is blocked while paused, as during the wait after a correct answer.
				if (!isPaused) {
						inputText.GetComponent<Text> ().text = string.Empty;
						buttons.ForEach (obj => {
								obj.GetComponent<GameButtonScript> ().Reset ();
						});
				}
		}

		public void ButtonHandler (GameObject button)
		{
				if (isPaused) {
						return;
				}
				if (isHand1) {
						// Presses out of hand1Order are dropped before any toggle or sound.
						if (button.name != hand1Order [hand1Index]) {
								return;
						} else {
								hand1Index++;
								if (hand1Index == hand1Order.Length) {
										Debug.LogWarning ("Check out");
										//the end of tutorial hand1
										isHand1 = false;
										isTutPhase2 = true;//will play next round
										Tutorial.instance.Show (2);
										Tutorial.instance.hand.GetComponent<Animator> ().SetTrigger ("Hide");
								} else {
										PlayNextHandAnim ();
								}
						}
				}

				if (isTutPhase2 && tutPhase2AllowClear) {
						return;
				}

				GameManager.instance.PlaySFX (GameManager.instance.buttonSFX);
				// Handle returns true when the button becomes selected, so its piece is appended;
				// when it is deselected, the first matching character is removed.
				bool isAdd = button.GetComponent<GameButtonScript> ().Handle ();
				if (isAdd) {
						inputText.GetComponent<Text> ().text += button.GetComponent<GameButtonScript> ().word;
				} else {
						string toRemove = button.GetComponent<GameButtonScript> ().word;
						string current = inputText.GetComponent<Text> ().text;
						int found = 0;
						// Each piece is compared as one character, so pieces are expected to be
						// single characters.
						for (; found < current.Length; found++) {
								if (current [found].ToString () == toRemove) {
										break;
								}
						}
						current = current.Remove (found, 1);
						inputText.GetComponent<Text> ().text = current;
				}

				//clear hand test
				if (isTutPhase2 && inputText.GetComponent<Text> ().text.Length == 2) {
						tutPhase2AllowClear = true;
						Tutorial.instance.Show (4);
						Tutorial.instance.hand.SetActive (true);
						Tutorial.instance.hand.GetComponent<Animator> ().SetTrigger ("5");
				}
			
				bool isCorrect = true;
				//only check when text length == expectedword
				if (inputText.GetComponent<Text> ().text.Length == 4) {
						string current = inputText.GetComponent<Text> ().text;
						for (int i = 0; i < correctWords.Count; i++) {
								if (current [i].ToString () != correctWords [i]) {
										isCorrect = false;
										break;//no need to check further
								}
						}

			
						if (isCorrect) {
								GameManager.instance.shouldPlayProgressBar = true;
								score++;
								UpdateScore ();
								GameManager.instance.Archive (currentQuestion.result);
								scoreEffect.GetComponent<Animator> ().SetTrigger ("Do");
								place.GetComponent<Animator> ().SetTrigger ("Play");
								particle.GetComponent<ParticleSystem> ().Stop ();
								particle.GetComponent<ParticleSystem> ().Play ();
								particle.SetActive (true);//play right effect
								// Input and countdown stay stopped until Reset loads the next
								// question.
								isPaused = true;
				
								// True only after the first hand and phase 2 are both over, that
								// is, after TutorialClearHandler has run.
								if (isTutorial && !isHand1 && !isTutPhase2) {
										Tutorial.instance.End ();
										isTutorial = false;
										GameManager.instance.isTutorial = false;
										tutNextRoundPlayMusic = true;//the last tut is play music
								}
				
								Core.instance.Invoke (nextQuestionSpan, () => {
										place.GetComponent<Animator> ().SetTrigger ("Reset");
								});
						} else {
								// A wrong full input only shakes; the player must deselect pieces
								// to try again.
								place.GetComponent<Animator> ().SetTrigger ("Shake");
						}
			
				}
		}

		// Update is called once per frame
		void Update ()
		{
				// The countdown is frozen for the whole tutorial.
				if (!isPaused && !isTutorial) {
						time -= Time.deltaTime;
						if (time <= 0) {
								isPaused = true;
								GameOver ();
						} else {
								int current = Mathf.FloorToInt (time);
								timer.GetComponent<Timer> ().CountDown (current);
						}
				}
		}

		/// <summary>
		/// Shows the correct answer, then picks the camera route: the video transition when an ad
		/// is ready and none has been counted yet, otherwise straight to results.
		/// </summary>
		void GameOver ()
		{
				GameOverUI.instance.UpdateUI0 ();
				GameOverUI.instance.hint.GetComponent<Text> ().text = "正确答案: <size=46>" + currentQuestion.result + "</size>";
		
				if (Core.instance.isAdReady && adShowCount < 1) {
						Camera.main.GetComponent<Animator> ().SetTrigger ("ToVideo");
						GameUIScript.instance.FadeOut ();
				} else {
						GameUIScript.instance.FadeOut ();
						Camera.main.GetComponent<Animator> ().SetTrigger ("ToResultDirectly");
				}
		
		}

		/// <summary>
		/// Gives a full 11 seconds again and resumes on the same question.
		/// </summary>
		public void Revive ()
		{
				ResetTimer ();
				isPaused = false;
		

		}

		/// <summary>
		/// Moves on to the next question with cleared input and buttons; the timer is not reset
		/// here.
		/// </summary>
		public void Reset ()
		{
				inputText.GetComponent<Text> ().text = string.Empty;
				isPaused = false;
				buttons.ForEach (obj => {
						obj.GetComponent<GameButtonScript> ().Reset ();
				});
				NextQuestion ();
		}

		public void Pause (bool val)
		{
				isPaused = val;
		}

		public void ResetTimer ()
		{
				timer.GetComponent<Timer> ().Reset ();
				time = defaultRoundTime;
		}

		/// <summary>
		/// Achievements fire only at exact scores; since score rises by one, each is reached at
		/// most once per run, and the call from StartPhase1 with 0 just refreshes the text.
		/// </summary>
		void UpdateScore ()
		{
				if (score == 5) {
						Functions_Native.ReportAchievement ("com.momo.five.t5");//five.t5
				} else if (score == 15) {
						Functions_Native.ReportAchievement ("com.momo.five.t15");//five.t15

				} else if (score == 30) {
						Functions_Native.ReportAchievement ("com.momo.five.t30");//five.t30
				} else if (score == 45) {
						Functions_Native.ReportAchievement ("com.momo.five.t45");//five.t45
				} else if (score == 60) {
						Functions_Native.ReportAchievement ("com.momo.five.t60");//five.t60
				}


				scoreText.GetComponent<Animator> ().SetTrigger ("Do");//play score text effect
				scoreText.GetComponent<Text> ().text = score.ToString ();

		}
}
