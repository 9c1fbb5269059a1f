/*
 * Loads the question database from a CSV text asset, keeps settings and scores in PlayerPrefs,
 * tracks the words the player has archived in a progress file, and plays sound effects and music.
 * Awake publishes the static instance and sets the progress file path. It then parses the CSV
 * before loading progress, so scripts that read database or playerProgressFileContent in their
 * Start find both filled. Progress is one string of two-character words joined end to end, and its
 * length halved is the word count used elsewhere. The sound and music flags set mixer volumes
 * through VolumeHandler, which Start applies once and each flag setter applies again.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System;


public class GameManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; if several instances exist, the last one to wake wins.
    /// </summary>
    public static GameManager instance;

    public AudioSource gameMusicSource;
    public AudioSource mainMusicSource;

    public AudioSource sfx;
    public AudioClip buttonSFX;
    public AudioClip buttonMenuSFX;
    public AudioClip successSFX;

    public AudioMixer masterMixer;

    public GameObject textPreset;

    public TextAsset dbText;
    public GameObject game;

    /// <summary>
    /// Built at runtime by LoadCSV rather than saved with the scene.
    /// </summary>
    [NonSerialized]
    public List<Question> database;
    [Header("UI")]
    public GameObject main;
    public GameObject scoreText;
    public GameObject howto;
    public GameObject resultUI;
    public GameObject resultText;
    public GameObject helpUI;
    public GameObject dialog;
    public GameObject gamePrefab;

    public int score { get; set; }

    /// <summary>
    /// Reading stores a 0 default the first time the key is missing, so the getter writes to
    /// PlayerPrefs.
    /// </summary>
    public int bestScore {
        get {
            if (!PlayerPrefs.HasKey("BestScore")) {
                PlayerPrefs.SetInt("BestScore", 0);
            }
            return PlayerPrefs.GetInt("BestScore");
        }
        set {
            PlayerPrefs.SetInt("BestScore", value);
        }
    }

    /// <summary>
    /// Each read advances a stored counter that wraps from 5 to 0, so it is true on every fifth
    /// read: with no key, reads one to four store 1 to 4 and return false, and the fifth stores 0
    /// and returns true.
    /// </summary>
    public bool shouldReview {
        get {
            int count = PlayerPrefs.HasKey("GoCount") ? PlayerPrefs.GetInt("GoCount") : 0;

            count += 1;
            if (count == 5) {
                count = 0;
            }
            PlayerPrefs.SetInt("GoCount", count);

            return count == 0;
        }
    }

    /// <summary>
    /// True until the setter has run once; the setter ignores the assigned value and stores 1, so
    /// assigning false also ends the tutorial.
    /// </summary>
    public bool isTutorial {
        get {

            return !PlayerPrefs.HasKey("Tutorial");
        }
        set {
            PlayerPrefs.SetInt("Tutorial", 1);
        }
    }

    /// <summary>
    /// Defaults to on when the key is missing; the setter saves the flag and applies the mixer
    /// volumes at once.
    /// </summary>
    public bool isSoundOn {
        get {
            if (!PlayerPrefs.HasKey("Sound")) {
                PlayerPrefs.SetInt("Sound", 1);
            }

            return PlayerPrefs.GetInt("Sound") == 1;

        }
        set {
            PlayerPrefs.SetInt("Sound", value ? 1 : 0);
            VolumeHandler();
        }
    }

    public bool isMusicOn {
        get {
            if (!PlayerPrefs.HasKey("Music")) {
                PlayerPrefs.SetInt("Music", 1);
            }

            return PlayerPrefs.GetInt("Music") == 1;

        }
        set {
            PlayerPrefs.SetInt("Music", value ? 1 : 0);
            VolumeHandler();
        }
    }

    /// <summary>
    /// The mixer values are decibels: 0 leaves the group at its level and -100 makes it practically
    /// silent. masterMixer must expose parameters named sfxVolume and musicVolume.
    /// </summary>
    public void VolumeHandler() {
        if (isSoundOn) {
            masterMixer.SetFloat("sfxVolume", 0);
        }
        else {
            masterMixer.SetFloat("sfxVolume", -100);
        }

        if (isMusicOn) {
            masterMixer.SetFloat("musicVolume", 0);

        }
        else {
            masterMixer.SetFloat("musicVolume", -100);
        }
    }


    /// <summary>
    /// The path must be set before LoadPlayerProgress, which reads it.
    /// </summary>
    private void Awake() {
        instance = this;
        playerProgressFilePath = Application.persistentDataPath + "/cache.txt";
        Debug.Log(playerProgressFilePath);
        LoadCSV();
        LoadPlayerProgress();
    }

    private void Start() {
        VolumeHandler();
    }

    // player progress

    private string playerProgressFilePath;
    /// <summary>
    /// Holds the archived words joined together, two characters each, so Length / 2 is the word
    /// count.
    /// </summary>
    public string playerProgressFileContent = string.Empty;

    /// <summary>
    /// MainInWorld.UpdateUI reads and clears this flag, so the bar animation plays once per
    /// setting.
    /// </summary>
    public bool shouldPlayProgressBar;


    void LoadPlayerProgress() {
        // With no file the content stays empty, which counts as zero words.
        if (!File.Exists(playerProgressFilePath)) {
            return;
        }

        playerProgressFileContent = File.ReadAllText(playerProgressFilePath);

        // These words are removed from saved progress on every load, so they never count toward
        // the total. A repeated entry is harmless because Replace removes every occurrence. Words
        // are two characters each, so only a match at an even offset is a stored word.
        var filterWords = new string[] {

            "短腿",
            "情敌",
            "液体",

            "短腿",
            "体形",
            "散射",

            "脉动",
            "动脉",
            "浮漂",

            "唧哝",
            "唧唧",

            "嫔妃",
            "歌颂"

        };

        foreach (var word in filterWords) {
            if (playerProgressFileContent.Contains(word)) {
                // \G with (?:..)*? steps through the string in two-character units, chained from
                // the previous match, and $1 keeps the skipped prefix. For example, "AB" + word +
                // "CD" becomes "ABCD", while a copy at an odd offset is kept.
                playerProgressFileContent = Regex.Replace(playerProgressFileContent, "\\G((?:..)*?)" + Regex.Escape(word), "$1");
            }
        }

        Debug.Log("Archived words: " + (playerProgressFileContent.Length / 2));
    }

    /// <summary>
    /// For content "ABCD" and word "BC", the only match is at offset 1, which is odd and so not
    /// counted, and "BC" is appended.
    /// </summary>
    public void Archive(string word) {

        // Words already present, at an even offset, are not added or saved again.
        if (!Regex.IsMatch(playerProgressFileContent, "^(?:..)*?" + Regex.Escape(word))) {
            playerProgressFileContent += word;

            // The write waits one frame; several Archive calls in a frame each start a coroutine,
            // and each writes the whole current string.
            StartCoroutine(SavePlayerProgress());
        }


    }

    IEnumerator SavePlayerProgress() {
        yield return null;
        // Overwrites the file with the whole progress string.
        File.WriteAllText(playerProgressFilePath, playerProgressFileContent);
    }

    /// <summary>
    /// Each line is read as result,letter,letter,letter,letter. A line with fewer than five fields,
    /// including an empty one, throws on indexing; it is logged with its zero-based index and
    /// skipped. Fields after the fifth are ignored.
    /// </summary>
    void LoadCSV() {
        database = new List<Question>();

        string text = dbText.text;
        using (StringReader reader = new StringReader(text)) {
            // Starts at -1 so the first line is reported as index 0.
            int index = -1;
            string line = string.Empty;
            do {
                line = reader.ReadLine();
                index++;
                if (line != null) {

                    try {
                        string[] wordList = line.Split(new[] { ',' });

                        Question q = new Question() {
                            result = wordList[0]
                        };


                        q.letters.Add(wordList[1]);
                        q.letters.Add(wordList[2]);
                        q.letters.Add(wordList[3]);
                        q.letters.Add(wordList[4]);
                        database.Add(q);
                    } catch (Exception e) {
                        Debug.LogWarning(e.ToString());
                        Debug.LogWarning("Error at line: " + index + " content: " + line);
                    }

                }
            } while (line != null);
        }

        Debug.Log("Total questions: " + database.Count);
    }
    public void Alert(string text) {
        dialog.SetActive(true);
        dialog.GetComponent<Dialog>().SetText(text);
    }
    /// <summary>
    /// Play restarts from the beginning, cutting off a clip still sounding on this one shared
    /// source.
    /// </summary>
    public void PlaySFX(AudioClip clip) {

        if (sfx.clip != clip) {
            sfx.clip = clip;
        }

        sfx.Play();

    }

    /// <summary>
    /// Cross-fades over 0.25 s. The outgoing source is stopped when its fade ends, and the incoming
    /// one starts silent and rises to full volume. A fade still running from an earlier switch is
    /// dropped first.
    /// </summary>
    public void PlayMusic(Music music) {
        Go.killAllTweensWithTarget(mainMusicSource);
        Go.killAllTweensWithTarget(gameMusicSource);
        if (music == Music.Game) {

            Go.to(mainMusicSource, 0.25f, new GoTweenConfig().floatProp("volume", 0.0f).onComplete((obj) => {
                mainMusicSource.Stop();
            }));
            gameMusicSource.volume = 0;
            gameMusicSource.Play();

            Go.to(gameMusicSource, 0.25f, new GoTweenConfig().floatProp("volume", 1f));
        }
        else {
            Go.to(gameMusicSource, 0.25f, new GoTweenConfig().floatProp("volume", 0.0f).onComplete((obj) => {
                gameMusicSource.Stop();
            }));
            mainMusicSource.volume = 0;
            mainMusicSource.Play();

            Go.to(mainMusicSource, 0.25f, new GoTweenConfig().floatProp("volume", 1f));
        }
    }

    public void ShowTutorialText(string text) {
    }

    public GameObject tutorialText;

}
