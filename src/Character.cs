/*
 * Measures how long the player has held full control while the NavMeshAgent stands still. Past
 * AfkTimeTreshhold it queues a special idle animation on the gameplay manager's action list. It
 * also shows or hides the item from Items chosen by index, with a sound. PlaySpecialIdle
 * reschedules itself with Invoke on every call, so after Start schedules it once it keeps polling
 * at random intervals. SetActiveItem only records the index: ShowActiveItem and HideActiveItem act
 * on it, and only Hide sets it back to -1.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class Character : MonoBehaviour {
	public AudioClip GetItemSound;
	public AudioClip HideItemSound;

	public AudioClip[] Voices;
    public string[] Subtitles;

    public TextAsset csv;

    public AudioSource voiceAudioSource;
	
	public LevelMeshItem[] Items;
    [NonSerialized]
    public List<int> saidPhrases = new List<int>();

    public int CurrentItemNum = -1;
    public float VoiceVolume = 1.0f;
	public float AfkTimeTreshhold = 10f;
	public bool PlaySpecialIdles;
	public int SpecialIdlesNum;
	public float SpetialIdleRandomRangeFrom = 0f;
	public float SpetialIdleRandomRangeTo = 5f;

	private float afk_time = 0f;
	private float afk_start_time = 0f;

	private GameplayManager gameplayManager;
	private Animator animator;
	private NavMeshAgent navAgent;
	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		navAgent = GetComponent<NavMeshAgent>();
		voiceAudioSource = GetComponent<AudioSource>();
		voiceAudioSource.volume = VoiceVolume;
        if (csv != null)
            Subtitles = csv.text.Split("\n"[0]);
		afk_time = 0f;
		afk_start_time = 0f;
		gameplayManager = GameObject.Find("GameplayManager").GetComponent<GameplayManager>();
		if (animator != null) {
			Invoke("PlaySpecialIdle", UnityEngine.Random.Range(0f, 10f));
		}
		CurrentItemNum = -1;
	}
	
	// Update is called once per frame
	void Update () {
		// Losing full control, or any nonzero agent speed, restarts the idle timer from zero.
		if ((gameplayManager.currentControl != ControlTypes.Full) || ((navAgent != null) && (navAgent.velocity.magnitude != 0))) {
			afk_start_time = 0f;
			afk_time = 0f;
			return;
		}
		// A start time of 0 marks "not started", so the timer starts on the first still frame.
		if ((gameplayManager.currentControl == ControlTypes.Full) && (afk_start_time == 0)) {
			afk_start_time = Time.time;
		}
		// For example, a start at 12.0 s and a current time of 25.5 s give 13.5, which is above
		// the default threshold of 10.
		afk_time = Time.time - afk_start_time;
	}

	void PlaySpecialIdle()
	{
        if ((gameplayManager.currentControl == ControlTypes.Full) && (afk_time > AfkTimeTreshhold) && (PlaySpecialIdles)) {
			// Resetting here means the next special idle needs another full threshold of
			// stillness.
			afk_time = 0f;
			afk_start_time = 0f;
			int idle_hash = Animator.StringToHash("idle");
			AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
			// Plays only while layer 0 is in the state named idle and no queued actions are
			// pending, so it never cuts into scripted actions.
			if ((stateInfo.shortNameHash == idle_hash) && (gameplayManager.actionsList.Count == 0)) {
				Quaternion correct_rot = Quaternion.Euler(new Vector3(0, 180, 0));
				// The int overload excludes its max, so idle_id ranges from 0 to SpecialIdlesNum -
				// 1.
				animator.SetFloat("idle_id", UnityEngine.Random.Range(0, SpecialIdlesNum));
				if (this.name == "Borodach_prefab") {
	                gameplayManager.actionsList.AddLast(new ARotateTo(this.GetComponent<Walking>(), correct_rot, false));
				}
                gameplayManager.actionsList.AddLast(new APlayStateAnim(this, "sp_idle", true, true));
                gameplayManager.ExecVM();
			}
		}
		Invoke("PlaySpecialIdle", UnityEngine.Random.Range(SpetialIdleRandomRangeFrom, SpetialIdleRandomRangeTo));
	}

	public void HideActiveItem(float time)
	{
		// A time of 0 is replaced by 0.2 s.
		if (time == 0f)
			time = 0.2f;
		if (HideItemSound)
			AudioSource.PlayClipAtPoint(HideItemSound, Camera.main.transform.position, 0.8f);
		// -1 means no item is active; hiding still plays the sound in that case.
		if (CurrentItemNum >= 0) {
			ILevelGameItemInterface ActiveItem = Items[CurrentItemNum];
			ActiveItem.Hide(time);
			CurrentItemNum = -1;
		}
	}
	
	public void ShowActiveItem(float time)
	{
		if (time == 0f)
			time = 0.2f;
		if (GetItemSound)
			AudioSource.PlayClipAtPoint(GetItemSound, Camera.main.transform.position, 0.8f);
		// Unlike Hide, Show keeps the index, so the same item can be hidden later.
		if (CurrentItemNum >= 0) {
			ILevelGameItemInterface ActiveItem = Items[CurrentItemNum];
			ActiveItem.Show(time);
		}
	}
	
	public void SetActiveItem(int ItemNum)
	{
		CurrentItemNum = ItemNum;
	}
}
