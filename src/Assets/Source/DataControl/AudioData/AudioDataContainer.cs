/*
 * Keeps the game's music and sound-effect clips as a ScriptableObject and exposes them through a
 * static instance set by initializeContainer.
 */
using System;
using UnityEngine;
using Assets.Source.DataControl.Base;
namespace Assets.Source.DataControl.AudioData{
	public class  AudioDataContainer :BaseDataContainer{

		#region SERIALIZED_PROPERTIES
		[Header("Music")]
		public AudioClip[] menuMusicClips;
		public AudioClip[] raceMusicClips;

		[Header("Sounds")]
		public AudioClip tapstart;
		public AudioClip purchaseSound;
		public AudioClip buttonClickSound;
		public AudioClip upgradeClickSound;
		public AudioClip engineSound;
		public AudioClip nitroSound;
		public AudioClip respawnSound;
		public AudioClip[] crashSounds;
		public AudioClip hitSound;
		public AudioClip gearShiftSound;
		public AudioClip skidSound;
		public AudioClip destroyedSound;
		#endregion SERIALIZED_PROPERTIES

		public static AudioDataContainer instance;

		/// <summary>
		/// Integer Random.Range excludes the upper bound, so indexes run from 0 to Length-1; an
		/// empty crashSounds array throws here.
		/// </summary>
		public AudioClip getCrashSound(){
				return crashSounds[UnityEngine.Random.Range(0, crashSounds.Length)];
		}

		/// <summary>
		/// Readers of instance see null until something calls this.
		/// </summary>
		public override void initializeContainer(){
			instance = this;

		}


	}
}
