/*
 * Plays short sound effects through two AudioSources, taking the clips from
 * AudioDataContainer.instance and the volume from SettingsDataContainer.instance. Awake publishes
 * the static instance so other scripts can call the play methods. Start copies the clips and sets
 * the starting volumes, so the clip fields stay unset until Start has run. Button clicks go
 * through uisource and every other effect goes through source.
 */
using Assets.Source.Utilities;
using UnityEngine;
using Assets.Source.DataControl.AudioData;
using Assets.Source.DataControl.SettingsData;
namespace Assets.Source.Audio.Components{
	public class AudioObject :CustomMono{

		//This script will manage all audio settings 
		//this handles the setting of audio volume, play and pause unpause functions, changing audioclip 

		//holds the player instance for this script
		public static AudioObject instance;
		//the sound effect clips
		AudioClip clickSoundClip;
		AudioClip purchaseSoundClip;
		AudioClip tapstartSoundClip;
		AudioClip upgradeSoundClip;
		AudioClip destroyedSoundClip;

		public AudioSource source;
		/// <summary>
		/// Separate source for clicks, which initializeAudioObject sets to ignore listener pause,
		/// so clicks still sound while AudioListener.pause is true.
		/// </summary>
		public AudioSource uisource;

		public void Awake(){
			// A second AudioObject would replace this reference, since nothing here checks for an
			// existing instance.
			instance = this;
			initializeCustomMono ();
		
		}

		public void Start(){
			initializeAudioObject ();
		}

		public void playPurchaseSound(){
			source.clip = purchaseSoundClip;
			source.PlayOneShot(source.clip);
			// Volume is written after PlayOneShot on each call, which also resets any doubled
			// level left by playDestroyedSound.
			source.volume = SettingsDataContainer.instance.soundEffectsVolume;

		}

		public void playTapSound(){
			source.clip = tapstartSoundClip;
			source.PlayOneShot(source.clip);
			source.volume = SettingsDataContainer.instance.soundEffectsVolume;

		}
		public void playUpgradeSound(){
			source.clip = upgradeSoundClip;
			source.PlayOneShot(source.clip);
			source.volume = SettingsDataContainer.instance.soundEffectsVolume;

		}

		public void playClickSound(){
			uisource.clip = clickSoundClip;
			uisource.PlayOneShot(uisource.clip);
			uisource.volume = SettingsDataContainer.instance.soundEffectsVolume;

		}

		public void playDestroyedSound() {
			source.clip = destroyedSoundClip;
			source.PlayOneShot(source.clip);
			// Twice the effects volume, e.g. 0.4 gives 0.8; AudioSource volume is limited to 0–1,
			// so a setting of 0.5 or more ends at 1. This level stays on source until another play
			// method writes it.
			source.volume = SettingsDataContainer.instance.soundEffectsVolume * 2;
		}

		/// <summary>
		/// Runs from Start, so both data containers must have set their instance beforehand; clip
		/// references are read only once here.
		/// </summary>
		void initializeAudioObject(){
			uisource.ignoreListenerPause = true;
			uisource.volume = SettingsDataContainer.instance.soundEffectsVolume;
			source.volume = SettingsDataContainer.instance.soundEffectsVolume;
			tapstartSoundClip = AudioDataContainer.instance.tapstart;
			purchaseSoundClip = AudioDataContainer.instance.purchaseSound;
			clickSoundClip = AudioDataContainer.instance.buttonClickSound;
			upgradeSoundClip = AudioDataContainer.instance.upgradeClickSound;
			destroyedSoundClip = AudioDataContainer.instance.destroyedSound;

		}

	}
}
