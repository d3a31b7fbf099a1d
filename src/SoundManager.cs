/*
 * Plays background music and sound effects from one persistent object, and sets the global
 * listener volume from headset, silent-ring and in-game mute state. Awake keeps only the singleton
 * instance, registers the device callbacks and indexes BGMList by clip name. PlayBGM and
 * fadeOutBGM drive one dedicated music source, and Update steps its fade. runSE delays a frame,
 * drops near-duplicate repeats, then reuses or grows a pool of sources up to MaxSE. Every volume
 * decision is made in setSound, which runs on start, on device callbacks, on focus regain and from
 * a 1.5-second poll.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;
using Garvevik;
using ZDatabase;

public class SoundManager : SingletonMonoBehaviour<SoundManager> {
	public List<AudioClip> BGMList;

	public List<AudioSource> seSources;
	/// <summary>
	/// Caps the effect pool; once this many sources exist and all are busy, new effects are dropped
	/// with a log.
	/// </summary>
	public int MaxSE =50;
	/// <summary>
	/// Fade state read by Update; fadeTime is the seconds a fade takes from volume 1 down to 0.
	/// </summary>
	bool isFadeouting;
	float fadeTime;
	public AudioClip winJingle;
	public AudioClip loseJingle;

	public AudioClip shotAudioClip;
	public AudioClip hitAudioClip;
	public AudioClip bombAudioClip;
	public AudioClip missAudioClip;
	public AudioClip damagedAudioClip;
	public AudioClip itemGetAudioClip;
	public AudioClip itemGetAudioClipB;
	public AudioClip operatorAudioClip;
	public AudioClip healAudioClip;
	public AudioClip upAudioClip;
	public AudioClip planeAudioClip;
	public AudioClip planeShotAudioClip;
	public AudioClip countAudioClip;
	public AudioClip resultAudioClip;
	public AudioClip effectAudioClip;
	public AudioClip okButtonAudioClip;
	public AudioClip startButtonAudioClip;
	public AudioClip typeAudioClip;
	public AudioClip backButtonAudioClip;
	public AudioClip shotBombAudioClip;
	public AudioClip tapItemAudioClip;
	public AudioClip hitEnemyAudioClip;
	public AudioClip operatorBackAudioClip;
	public AudioClip getStarAudioClip;
	public AudioClip missOnLandAudioClip;
	public AudioClip bossDeadAudioClip;
	public AudioClip messagePushAudioClip;
	public AudioClip resultNotStarAudioClip;
	public AudioClip shotSAudioClip;
	public AudioClip shotLAudioClip;
	public AudioClip shotBeamAudioClip;
	public AudioClip shipDamagedAudioClip;
	public AudioClip damagedByPlaneAudioClip;
	public AudioClip newsSE;
	public AudioClip scoreSE;
	public AudioClip shotLEnemyAudioClip;
	
	// BGM
	AudioSource bgmSource;
	/// <summary>
	/// Not cleared by StopBGM, so isPlayingBGM also requires the source to be playing.
	/// </summary>
	public string playingFile = string.Empty;
	Dictionary<String , AudioClip> bgmDict;
	public bool isMannerMode = true;
	public bool isHeadIn = false;
	
	public void Awake(){
		// A duplicate removes only this component, not its GameObject.
		if(this != SingletonMonoBehaviour<SoundManager>.Instance){
			Destroy(this);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		SingletonMonoBehaviour<MuteModeListener>.Instance.registerHeadsetModeChangeListener(onHeadsetChanged);
		SingletonMonoBehaviour<MuteModeListener>.Instance.registerRingerModeChangeListener(onRingerChanged);
		
		// AudioListenerがすべて無効ならAudioListenerを追加
		if(FindObjectsOfType(typeof(AudioListener)).All(o => !((AudioListener)o).enabled )){
			gameObject.AddComponent<AudioListener>();
		}
		
		bgmSource = gameObject.AddComponent<AudioSource>();
		seSources = new List<AudioSource>();
		bgmDict = new Dictionary<String, AudioClip>();
		
		// Clips are keyed by name, and the first clip with a given name wins.
		Action<Dictionary<String, AudioClip>, AudioClip> addClipDict = (dict, c) => {
			if(!dict.ContainsKey(c.name)){
				dict.Add(c.name, c);
			}
		};
		
		// BGM
		BGMList.ForEach(bgm => addClipDict(bgmDict, bgm));
	}
	
	void Start() {
		// The poll's first pass runs at once; checkIsMannerMode then overwrites both flags, and
		// setSound applies them.
		StartCoroutine("checkMannerMode");
		checkIsMannerMode();
		setSound();
	}
	
	void Update() {
		if (isFadeouting) {
			// For example, with fadeTime 2 and volume 1, about two seconds of frames bring the
			// volume to zero.
			bgmSource.volume -= Time.deltaTime / fadeTime;
			if (bgmSource.volume <= 0.0f) {
				// Volume stays at zero afterwards until PlayBGM resets it to 1.
				StopBGM();
				isFadeouting = false;
			}
		}
	}

	/// <summary>
	/// Regaining focus re-reads the ringer mode, because changes made while away may not have
	/// reached the callbacks.
	/// </summary>
	void OnApplicationFocus(bool focusStatus) {
        if (focusStatus) {
            bool nowmode = isMannerMode;
			if (MuteModeListener.GetSilentModeRealtime() == MuteModeListener.SoundMode.NORMAL) {
				isMannerMode = false;
			} else {
				isMannerMode = true;
			}
			if (nowmode != isMannerMode) {
				setSound();
			}
			return;
        }
    }

    void OnApplicationPause(bool pauseStatus) {
    }
	
	//	BGM
	public void PlayBGM(string bgmName) {
		// Returning here leaves any fade in progress running.
		if(isPlayingBGM(bgmName))
			return;
		
		if(!bgmDict.ContainsKey(bgmName)){
			throw new ArgumentException(bgmName+" not found", "bgmName");
		}
		
		if(bgmSource.clip == bgmDict[bgmName])
			return;
		
		bgmSource.Stop();
		bgmSource.clip = bgmDict[bgmName];
		bgmSource.loop = true;
		bgmSource.time = 0;
		bgmSource.Play();
		playingFile = bgmName;
		
		// Cancels any fade and restores full volume, which an earlier fade may have left at zero.
		isFadeouting = false;
		bgmSource.volume = 1.0f;
	}
	
	public void StopBGM() {
		bgmSource.Stop();
		bgmSource.clip = null;
	}
	
	public bool isPlayingBGM(string bgmName) {
		if(bgmSource.isPlaying && playingFile == bgmName)
			return true;
		
		return false;
	}
	
	public void fadeOutBGM(float time) {
		isFadeouting = true;
		fadeTime = time;
	}
	
	/// <summary>
	/// These one-shots play on the first AudioSource found on this object, not on the effect pool,
	/// so StopSE does not stop them.
	/// </summary>
	public void runOkButtonSE(){
		GetComponent<AudioSource>().PlayOneShot(okButtonAudioClip);
	}
	public void runBackButtonSE(){
		GetComponent<AudioSource>().PlayOneShot(backButtonAudioClip);
	}
	public void runGunmaButtonSE(){
		GetComponent<AudioSource>().PlayOneShot(startButtonAudioClip);
	}
	
	public void runMessageSE(){
		GetComponent<AudioSource>().PlayOneShot(messagePushAudioClip);
	}
	
	/// <summary>
	/// Only sets the flags; nothing changes until setSound runs.
	/// </summary>
	public void checkIsMannerMode ()
	{
		if (MuteModeListener.CheckHeadsetMode ()== MuteModeListener.HeadsetMode.HEADSET)
		{
			isHeadIn = true;
		}
		else
		{
			isHeadIn = false;
		}
		
		if (MuteModeListener.CheckSilentMode () == true)
		{
			isMannerMode = true;
		}
		else
		{
			isMannerMode = false;
		}
	}
			
	public void runSE(AudioClip ac){
		StartCoroutine(_runSe(ac));
	}
	
	IEnumerator _runSe(AudioClip ac){
		// Waiting one frame lets several calls made in the same frame be checked against each
		// other.
		yield return null;
		
		int sameAsCount = 0;
		// An identical clip started less than 0.1 seconds ago cancels this one. Up to six older
		// copies may overlap: with six already playing, sameAsCount is 6 and the effect is
		// dropped.
		foreach(AudioSource s in seSources){
			if(s.isPlaying && s.clip == ac){
				if(s.time < 0.1f){
					yield break;
				}else{
					sameAsCount++;
				}
			}
		}
		if(sameAsCount > 5){
			yield break;
		}
		
		yield return null;
		
		// An idle source is reused first, and a new one is added only when all are busy.
		AudioSource source = seSources.FirstOrDefault(s => !s.isPlaying);
		if(source == null){
			if(seSources.Count >= MaxSE){
				// 空きがなければ何もしない
				GameDataManager.Log("SE AudioSource is full");
				yield break;
			}else{
				// 空きがなければAudioSourceを作る
				source = gameObject.AddComponent<AudioSource>();
				seSources.Add(source);
			}
		}
		
		source.clip = ac;
		source.volume = 0.85f;
		
		source.loop = false;
		// The source plays in the frame it is picked, so an effect picked later in this frame
		// finds it busy and does not take its clip.
		source.Play();
		yield return null;
	}
	
	public void PlayOneShot(AudioClip ac){
		StartCoroutine(_playOneShot(ac));
	}
	
	IEnumerator _playOneShot(AudioClip ac){
		yield return null;
		GetComponent<AudioSource>().PlayOneShot(ac);
		yield break;
	}
	
	public void StopSE(){
		seSources.ForEach(s => {
			s.Stop();
		});
	}
	
	
	
	// ヘッドフォンを検知した時にAudioListenerを制御する
	private void onHeadsetChanged(MuteModeListener.HeadsetMode mode) {
		if(mode == MuteModeListener.HeadsetMode.HEADSET)
		{
			isHeadIn = true;
		}
		else
		{
			isHeadIn = false;
		}
		setSound();
	}
	
	// マナーモードを検知した時にAudioListenerを制御する
	private void onRingerChanged(MuteModeListener.SoundMode mode) {
		if(mode == MuteModeListener.SoundMode.NORMAL){
			isMannerMode = false;
		}else{
			isMannerMode = true;
		}
		setSound();
	}
	
		
	/// <summary>
	/// A headset overrides silent mode. For example, headset in, silent mode on and mute off gives
	/// volume 1, while without a headset silent mode gives 0 whatever mute says.
	/// </summary>
	public void setSound() {
		if (isHeadIn)//ヘッドフォンがされているかどうか
		{
			if (!GameDataManager.mute) {
				AudioListener.volume = 1f;
			}
			else {
				AudioListener.volume = 0f;
			}
		}
		else if (isMannerMode)//マナーモードならば音を消す
		{
			AudioListener.volume = 0;
		}
		else {
			if (!GameDataManager.mute) {
				AudioListener.volume = 1f;
			}
			else {
				AudioListener.volume = 0f;
			}
		}
	}
	
	/// <summary>
	/// setSound runs only when the ringer state changes, so a change to GameDataManager.mute is not
	/// applied by this loop.
	/// </summary>
	private IEnumerator checkMannerMode(){
		while(true) {
			bool now = isMannerMode;
			
			if (MuteModeListener.GetSilentModeRealtime() == MuteModeListener.SoundMode.NORMAL) {
				isMannerMode = false;
			} else {
				isMannerMode = true;
			}
			
			if(now != isMannerMode){
				setSound();
			}
			yield return new WaitForSeconds(1.5f);
		}
	}
	
	
}
