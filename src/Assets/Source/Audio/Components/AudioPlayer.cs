using System;
using Assets.Source.Utilities;
using UnityEngine;
using Assets.Source.DataControl.AudioData;
using Assets.Source.DataControl.SettingsData;
namespace Assets.Source.Audio.Components{
	/// <summary>
	/// Unity adds an AudioSource along with this component, so GetComponent should find one.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class  AudioPlayer : CustomMono{

		//This script will manage all audio settings 
		//this handles the setting of audio volume, play and pause unpause functions, changing audioclip 
		#region ENUMS
		public enum PLAYER_TYPE{
			MENU_GARAGE,
			RACE
		}
		#endregion ENUMS

		public PLAYER_TYPE playerType = PLAYER_TYPE.MENU_GARAGE;

		#region INSPECTOR_PROPERTIES
		[Header("Controls")]
		public bool play  = false;
		bool IsCurrentlyPlaying{

			get{ return _isCurrentlyPlaying; }
			// Any change of value shuffles, whether to true or false. The source is stopped and a
			// new random clip is loaded.
			set{
				if(_isCurrentlyPlaying != value){
					_isCurrentlyPlaying = value;
					//runs everytime the _isCurrentlyPlaying changes value
					shuffleTrack();
				}
			}
		}
		[ShowOnly]
		public float playBackCurrentTime = 0;
		[ShowOnly]
		public float playBackLength = 0;
		#endregion INSPECTOR_PROPERTIES

		#region INTERNAL_PROPERTIES
		//holds the audio source component attached to the same game object as this script
		AudioSource audioSource;
		//an array to hold audio clips 
		AudioClip[] audioClips;
		AudioClip currentAudioClip;
		bool _isCurrentlyPlaying;
		#endregion INTERNAL_PROPERTIES

		public void Awake(){
			initializeCustomMono ();
		
		}

		public void Start(){
			initializePlayer ();
			// This first pick is replaced when play first turns on, because the setter shuffles
			// before Play.
			currentAudioClip = getRandomClip (audioClips);
			audioSource.clip = currentAudioClip;

		}
		
		public void Update(){
			playTrack ();
			controlPlayBack ();
		}
		/// <summary>
		/// Runs every frame. It reapplies the music volume so setting changes are heard at once,
		/// and shows time and length as 0 while not playing.
		/// </summary>
		public void controlPlayBack(){
			//this function controls the playback to reflect realtime settings

			//if audiosource component is  assigned
			if(audioSource !=null){
				//control the volume 
				audioSource.volume = SettingsDataContainer.instance.musicVolume;
				playBackCurrentTime = IsCurrentlyPlaying ? audioSource.time:0;
				if(audioSource.clip != null){
					playBackLength = IsCurrentlyPlaying ?audioSource.clip.length:0;
				}
			}
		}

		/// <summary>
		/// Integer Random.Range excludes its max, so any index from 0 to Length-1 can come up. An
		/// empty array throws.
		/// </summary>
		public AudioClip getRandomClip(AudioClip[] audioClips){
			//this function returns a random audio clip when called
			return audioClips[UnityEngine.Random.Range(0, audioClips.Length)];

		}

		void initializePlayer(){
			//this function initializes the player
			audioSource = GetComponent<AudioSource>();
			if(audioSource == null){
				Debug.LogError("Audio Source component on the game object is null");
			}
			//assign volume
			audioSource.volume = SettingsDataContainer.instance.musicVolume;

			//assign audio clips
			if(AudioDataContainer.instance.menuMusicClips.Length == 0){
				Debug.LogError("Menu music array is null");
			}
			if(AudioDataContainer.instance.raceMusicClips.Length == 0){
				Debug.LogError("Race music array is null");
			}

			//assigns audio  tracks based on player type
			if(playerType == PLAYER_TYPE.MENU_GARAGE){
				// Each player type draws only from its own array, and Start picks from it straight
				// away.
				audioClips = AudioDataContainer.instance.menuMusicClips;
			}
			if(playerType == PLAYER_TYPE.RACE){
				audioClips = AudioDataContainer.instance.raceMusicClips;
			}

			//fisrt time playing
			audioSource.playOnAwake = play;




		}
		void playTrack(){
			//this function plays the appropriate tracks if initialized

			if(audioSource != null){
				//if playing 
				if(play == true){
					if(!IsCurrentlyPlaying ){
						// Setting the flag first shuffles, so Play starts a freshly picked clip.
						IsCurrentlyPlaying = true;
						audioSource.Play(); 


					}
					// When a track ends, isPlaying turns false and the setter loads another random
					// clip. The next frame plays it.
					IsCurrentlyPlaying = audioSource.isPlaying;
				}
				//if should not be playing but is playing currently
				else if(IsCurrentlyPlaying == true){
					// Clearing the flag stops the source and picks a new clip, so resuming starts
					// that new track from its beginning.
					IsCurrentlyPlaying = false;
					audioSource.Pause();
				}
			}
		}
		void shuffleTrack(){

			//shuffles to the next track
			//stop the source
			audioSource.Stop();
			currentAudioClip = getRandomClip(audioClips);
			audioSource.clip = currentAudioClip;
		}



	}
}
