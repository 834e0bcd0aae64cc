/*
 * Plays music and sounds through AudioSources added to this component's object. The single BGM
 * source is made on first use. The SE and system SE sources are lists indexed by channel, grown on
 * demand. Each sound is set up first, which loads a clip by name from Resources, and then played.
 * PlayFlag and ChangeTitleBGMFlag are kept by these methods, not read back from the sources.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CaltaDex.UI
{
	/// <summary>
	/// BGM, sound effects and system sounds, each through its own AudioSource; clips are loaded
	/// by name from Resources (Sound/BGM, Sound/SE).
	/// </summary>
	public class AudioManager : SingletonMonoBehaviour<AudioManager>
	{
		// タイトルBGMのファイル名
		private const string TitleBgmName = "title";
		private const string BgmDirectory = "Sound/BGM/";
		private const string SeDirectory = "Sound/SE/";

		private AudioSource bgmSource;
		/// <summary>
		/// The index in the list is the channel number; Channel adds sources as needed.
		/// </summary>
		private readonly List<AudioSource> seSources = new List<AudioSource>();
		private readonly List<AudioSource> sysSeSources = new List<AudioSource>();

		// BGMがタイトルBGMに切り替わっているか
		public bool ChangeTitleBGMFlag { get; private set; }

		// BGMをループするか
		public bool LoopFlag
		{
			// Reading or setting the loop creates the BGM source if it is missing.
			get { return Bgm.loop; }
			set { Bgm.loop = value; }
		}

		// BGMが一時停止中か (nothing in the game pauses the BGM)
		public bool PauseFlagBGM { get; }

		// BGMが再生中か
		public bool PlayFlag { get; private set; }

		// 再生中のBGM名 ("none": 停止中)
		public string PlayingBgm
		{
			// This relies on a clip having been set before PlayFlag turned true.
			get { return PlayFlag ? Bgm.clip.name : "none"; }
		}

		private AudioSource Bgm
		{
			// Creating the source lazily lets every BGM member share one source without setup in
			// Awake.
			get { return bgmSource ??= gameObject.AddComponent<AudioSource>(); }
		}

		// タイトルBGMを設定
		public void TitleSetUp()
		{
			Bgm.clip = Resources.Load<AudioClip>(BgmDirectory + TitleBgmName);
			// Only this method sets the flag; SetBgmData_ForGame clears it.
			ChangeTitleBGMFlag = true;
		}

		// 設定したBGMをループ再生
		public void PlayLoopBGM()
		{
			// Looping is turned on before playing, whatever the clip was set up with.
			LoopFlag = true;
			PlayLoopBGM_ForGame();
		}

		// BGMを停止
		public void StopBGM(float fadeTime = 0)
		{
			Bgm.Stop();
			PlayFlag = false;
		}

		// 一時停止したBGMを再開
		public void UnPauseBGM()
		{
			Bgm.UnPause();
			PlayFlag = true;
		}

		// ゲームのBGMを設定 (loop: ループするか)
		public void SetBgmData_ForGame(string fileName, bool loop)
		{
			Bgm.clip = Resources.Load<AudioClip>(BgmDirectory + fileName);
			LoopFlag = loop;
			ChangeTitleBGMFlag = false;
		}

		// 設定したゲームのBGMを再生
		public void PlayLoopBGM_ForGame()
		{
			Bgm.Play();
			PlayFlag = true;
		}

		// ゲームのSEを設定
		public void SeSetUp_ForGame(string name, int channel = 0)
		{
			// Resources.Load returns null when no clip has that name.
			Channel(seSources, channel).clip = Resources.Load<AudioClip>(SeDirectory + name);
		}

		// 設定したSEを再生
		public void PlaySE(int channel = 0, bool oneShot = false)
		{
			Channel(seSources, channel).Play();
		}

		// ゲームのシステムSEを設定
		public void SysSeSetUp_ForGame(string name, int channel)
		{
			Channel(sysSeSources, channel).clip = Resources.Load<AudioClip>(SeDirectory + name);
		}

		// システムSEを設定
		public void TestSysSeSetUp(string name)
		{
			// This always uses channel 0, which PlaySysSE plays by default.
			SysSeSetUp_ForGame(name, 0);
		}

		// 設定したシステムSEを再生
		public void PlaySysSE(int channel = 0)
		{
			Channel(sysSeSources, channel).Play();
		}

		private AudioSource Channel(List<AudioSource> sources, int channel)
		{
			// For example, channel 2 on an empty list adds three sources (0, 1, 2). A negative
			// channel adds none and the indexer throws.
			while (sources.Count <= channel)
			{
				sources.Add(gameObject.AddComponent<AudioSource>());
			}
			return sources[channel];
		}
	}
}
