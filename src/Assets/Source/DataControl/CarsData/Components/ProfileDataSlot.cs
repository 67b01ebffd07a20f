/*
 * Serializable data structs that group a car's settings for Unity's inspector: audio sources
 * paired with their clips, dashboard counters, garage prefab references for car, paint and wheel,
 * and fixed prices and stat ranges. They only hold data; no method here reads or changes them.
 */
using System;
using UnityEngine;
using Assets.Source.DataControl.VehiclesData;

namespace Assets.Source.DataControl.CarsData.Components
{
	[Serializable]
	public struct CarAudio
	{
		/// <summary>
		/// Each sound is an AudioSource field followed by the AudioClip meant for it; the struct
		/// only stores the pair, and nothing here assigns the clip to the source.
		/// </summary>
		public AudioSource respawnSource;
		public AudioClip respawnSoundClip;

		public AudioSource nitroSource;
		public AudioClip nitroSoundClip;

		public AudioSource engineSource;
		public AudioClip engineSoundClip;

		public AudioSource skidSource;
		public AudioClip skidSoundClip;

		public AudioSource gearBoxSource;
		public AudioClip gearShiftSoundClip;

		public AudioSource crashSoundSource;
		public AudioClip crashSoundClip;

		public AudioSource hitSoundSource;
		public AudioClip hitSoundClip;
	}

	[Serializable]
	public struct CarDashBoard
	{
		public ushort actualRealSpeed;
		public ushort distanceTravelled;
		public ushort score;
	}

	[Serializable]
	public struct CarObject
	{
		public Source.GarageSystem.Components.GarageCar garageCarPrefab;
	}

	[Serializable]
	public struct PaintObject
	{
		public Source.GarageSystem.Components.GaragePaint garagePaintPrefab;
		public Color garagePaintColor;
	}

	[Serializable]
	public struct PermanentCarData
	{
		public uint price;
		public uint diaprice;
		public UInt16 speedDefaultVal;
		public UInt16 speedLimitVal;
		public UInt16 handlingDefaultVal;
		public UInt16 handlingLimitVal;
		public UInt16 brakingDefaultVal;
		public UInt16 brakingLimitVal;
		public UInt16 cruisespeed;
		public int maxhitpoints;
	}

	[Serializable]
	public struct WheelObjects
	{
		public Source.GarageSystem.Components.GarageWheel garageWheelPrefab;
		public Sprite wheelIconSprite;
	}
}
