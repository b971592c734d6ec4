using UnityEngine;

/// <summary>
/// The game's sound switchboard on the "AudioPlayer" object that GameContext creates. It keeps
/// the mute flags, the current BGM and its volume; the sound itself is the engine's to play.
/// The mute flags are the MUTE_BGM and MUTE_SE settings of the system save.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private bool muteBGM;
	private bool muteSE;

	private string bgmName = string.Empty;	// the BGM playing
	private bool bgmLoop;
	private float bgmVolume = 1.0f;
	private float bgmTime;

	void Awake()
	{
		DontDestroyOnLoad(this);

		SaveDataManager saveData = SaveDataManager.GetInstance;
		muteBGM = saveData.MuteBGM;
		muteSE = saveData.MuteSE;
	}

	/// <summary>
	/// Muting stops the BGM; unmuting plays the last BGM again from its start.
	/// </summary>
	public bool MuteBGM
	{
		get { return muteBGM; }
		set
		{
			muteBGM = value;
			if (muteBGM == false && bgmName.Length > 0)
			{
				bgmTime = 0;
			}
		}
	}

	public bool MuteSoundEffect
	{
		get { return muteSE; }
		set { muteSE = value; }
	}

	/// <summary>
	/// Sound effects are the engine's to play (none while MuteSoundEffect is set).
	/// </summary>
	public void PlaySound(string soundName)
	{
	}

	/// <summary>
	/// The name is kept even while the BGM is muted, so unmuting plays it.
	/// </summary>
	public void PlayBGM(string name, bool loop)
	{
		bgmName = name;
		bgmLoop = loop;
		bgmTime = 0;
		bgmVolume = 1.0f;
	}

	/// <summary>
	/// Stops the BGM after fadeTime seconds (0 stops it at once).
	/// </summary>
	public void OffBGM(float fadeTime)
	{
		bgmName = string.Empty;
		bgmTime = 0;
	}

	public void SetBGMVolume(float volume)
	{
		bgmVolume = volume < 0 ? 0 : (volume > 1 ? 1 : volume);
	}

	public void JumpBGMPlayTime(float time)
	{
		bgmTime = time;
	}

	public void SaveAudioState()
	{
		SaveDataManager saveData = SaveDataManager.GetInstance;
		saveData.MuteBGM = muteBGM;
		saveData.MuteSE = muteSE;
	}
}
