/*
 * Holds the game's fixed tuning values and its purchasable items as one static class that every
 * caller reads directly. The IapItem fields pair a store ID with the amount granted. Those IDs
 * come from MELRALIXProjectSetting lookups that run as static initializers the first time GameData
 * is touched. The const values are copied into calling code at compile time, so changing one means
 * rebuilding everything that uses it.
 */
using UnityEngine;
using System;

public static class GameData {
	public const GameVersion Version = GameVersion.LT_VERSION;

	/// <summary>
	/// These readonly fields are set in declaration order during type initialization. If any
	/// ParseIapItemID call throws, the whole GameData type fails to initialize, and later access
	/// throws a TypeInitializationException.
	/// </summary>
	public readonly static IapItem smallCashAmt = new IapItem(MELRALIXProjectSetting.Instance.Get().ParseIapItemID("item01"), 10000);
	public readonly static IapItem medCashAmt = new IapItem(MELRALIXProjectSetting.Instance.Get().ParseIapItemID("item02"), 50000);
	public readonly static IapItem bigCashAmt = new IapItem(MELRALIXProjectSetting.Instance.Get().ParseIapItemID("item03"), 120000);

	public readonly static IapItem smallDiaAmt = new IapItem(MELRALIXProjectSetting.Instance.Get().ParseIapItemID("item04"), 10);
	public readonly static IapItem medDiaAmt = new IapItem(MELRALIXProjectSetting.Instance.Get().ParseIapItemID("item05"), 100);
	public readonly static IapItem bigDiaAmt = new IapItem(MELRALIXProjectSetting.Instance.Get().ParseIapItemID("item06"), 1000);

	/// <summary>
	/// These three items carry an amount of 1, unlike the cash and diamond packs.
	/// </summary>
	public readonly static IapItem unlockAll = new IapItem(MELRALIXProjectSetting.Instance.Get().ParseIapItemID("item07"), 1);
	public readonly static IapItem permaDouble = new IapItem(MELRALIXProjectSetting.Instance.Get().ParseIapItemID("item08"), 1);
	public readonly static IapItem starterPack = new IapItem(MELRALIXProjectSetting.Instance.Get().ParseIapItemID("item09"), 1);
	
	/// <summary>
	/// Worked example: a backend speed of 50 gives a display speed of 50 × 2.2 = 110.
	/// </summary>
	public const float rawToRealSpeedMultiplier = 2.2f;    // this is to convert backend speed to display speed

	/// <summary>
	/// Because this is a const false, any branch testing it is fixed at compile time.
	/// </summary>
	public const bool useCollisionToTriggerTileSpawn = false;


	public const float doubleRewardTime = 5.0f;
	public const float continueTime = 10.0f; //gestion de la duree de la pop up pour continuer ou pas

	public const float playerMinSpeed = 15;
	public const float fatalCollisionSpeedDifference = 10;
	public const float videoInvulernerabilityTime = 3.5f;
	public const float nitroDuration = 10;
	public const float nitroCooldown = 20;

	public const float frontBackRaysDistance = 14;
	public const float leftRightRaysDistance = 4;
	public const float carThickness = 0.3f;
	public const float carLength = 2f;


	public const float enemyDrivingSpeed = 20f;
	public const float enemyDrivingSpeedRandLow = 0.8f;
	public const float enemyDrivingSpeedRandHigh = 1.4f;
	public const float enemySpeedStealPercent = 0.2f;
	public const float changeLaneSecMin = 6f;
	public const float changeLaneSecMax = 16f;
	public const float changeLaneChance = 0.3f;
	public const float changelanespeed = 0.8f;
	public const float changeLaneStartDelay = 2f;


	/// <summary>
	/// These are ushort, so they and anything stored back in this type must stay within 0 to 65535.
	/// </summary>
	public const ushort upgradePercentage = 5;
	public const ushort startUpgradePrice = 500;
	public const ushort upgradePriceStepIncrement = 2;

	public const float addCashSmallPrice = 1.99f;
	public const float addCashMediumPrice = 3.99f;
	public const float addCashBigPrice = 9.99f;

	/// <summary>
	/// The speed thresholds rise in order, and each has a multiplier below with the same tier name
	/// that rises alongside it.
	/// </summary>
	public const int requiredSpeedForWarmup = 40 ;
	public const int requiredSpeedForSpeeding = 65 ;
	public const int requiredSpeedForSupersonic = 95 ;
	public const int requiredSpeedForHypersonic = 135 ;
	public const int requiredSpeedForUltrasonic = 170 ;
	
	public const float multiplierScoreSpeedForWarmup = 0f ;
	public const float multiplierScoreSpeedForSpeeding = 0.2f ;
	public const float multiplierScoreSpeedForSupersonic = 0.5f ;
	public const float multiplierScoreSpeedForHypersonic = 1f ;
	public const float multiplierScoreSpeedForUltrasonic = 2f ;
	public const int highSpeedScoreIncrement = 10;


	public const int bashScore = 50;
	public const int cutOvertakeScore = 50;

	public const int requiredSpeedOtherDirection = 0;
	public const float overtakeComboTimer = 5f;

	public const float distanceCashRatio = 0.1f;
	public const float overtakeCashRatio = 0.03f;
	public const float keepAboveCashRatio = 1f; // keep above speed cash
	public const float oppositeDirectionRatio = 5f;
	public const float bonusRatio = 0.1f;

	public const float distanceScoreScale = 0.4f;

	/// <summary>
	/// Both reward arrays have seven slots that line up by index. Slots 2 and 6 give no cash but
	/// give 5 and 10 diamonds instead. They are static and not readonly, so other code can change
	/// their contents or replace them at runtime.
	/// </summary>
	public static int[] rewardCashValues = new int[7]{200,300,0,800,1200,2000,0};

	public static int[] rewardDiamondValues = new int[7]{0,0,5,0,0,0,10};

	public const float freeClickTimer = 600;
	public const int freeClickCash = 200;
	public const int videoCash = 350;
	public const int facebookCash = 500;
	public const int twitterCash = 500;
	
	public const int freeClickDiamonds = 1;
	public const int videoDiamonds = 0;
	public const int facebookDiamonds = 2;
	public const int twitterDiamonds = 2;
	
	/// <summary>
	/// 3600*24 is evaluated at compile time as 86400, the number of seconds in a day, then widened
	/// to long.
	/// </summary>
	public const long firstNotifyDelay = 3600*24;
	public const long afterNotifyDelay = 3600*24;
	
	
	public enum GameVersion
	{
		LT_VERSION, // i.e. Lite Version
		LD_VERSION // i.e. Premium Verion
	}
	
	/// <summary>
	/// IapItem is a value type, so assigning or passing one copies both id and amt.
	/// </summary>
	public struct IapItem
	{
		public string id;
		public int amt;
		
		public IapItem(string _id, int _amt)
		{
			id = _id;
			amt = _amt;
		}
	}
	
}
