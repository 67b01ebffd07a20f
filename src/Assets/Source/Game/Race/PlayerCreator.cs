/*
 * Builds the player's race car at scene start from the selection held in
 * CarsResourcesContainer.instance.vehicleCreator. Each part is found by matching a resource name
 * against prefab names in the container's slot lists: body prefab, wheel prefab, paint colour,
 * specifications and permanent data. The body is then instantiated and its GarageCar component
 * removed. Four wheels are spawned at the body's anchors. Last, a Vehicle component is added and
 * wired with axles, tuning values from GameDataContainer, body references and audio sources. The
 * steps pass results through private fields, so they must run in the order spawnPlayer calls them.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Source.GarageSystem.Components;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.Vehicles.Components;
using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.PlayerVehicle;
using Assets.Source.DataControl.GameData;
using Assets.Source.Utilities;


namespace Assets.Source.Game.Race
{
		
	/// <summary>
	/// Class that creates player vehicle object and related parts.
	/// </summary>
	public class PlayerCreator : MonoBehaviour, ISingleton
	{

		/// <summary>
		/// Holds the first PlayerCreator to run Awake; nothing in this class clears it.
		/// </summary>
		public static PlayerCreator instance;

		/// <summary>
		/// Assigned at the end of spawnPlayer, so it stays null until Start has run.
		/// </summary>
		public BasePlayerCar playerVehicle;

		private GameObject playerVehicleObject;
		/// <summary>
		/// Prefab references and slot values picked by name in createPlayerVehicleObject, then read
		/// by spawnWheels and createPlayerVehicle.
		/// </summary>
		private GameObject playerCarBody;
		private GameObject playerCarWheel;
		private Color playerCarPaintColor;
		private CarSpecifications playerCarSpecs;
		private PermanentCarData playerCarData;

		/// <summary>
		/// Copied off the spawned body's GarageCar before that component is destroyed. spawnWheels
		/// needs wheelsAnchors; createPlayerVehicle needs the renderer and partsParent.
		/// </summary>
		private WheelsAnchors wheelsAnchors;
		private MeshRenderer playerCarMeshRenderer;

		private Transform partsParent;

		/// <summary>
		/// Filled by spawnWheels and placed on the axles by createPlayerVehicle.
		/// </summary>
		private WheelObject wheelObjFL, wheelObjFR, wheelObjRL, wheelObjRR;
		/// <summary>
		/// Receives the four wheel transforms in the order FL, FR, RL, RR.
		/// </summary>
		private List<Transform> wheelsTransforms = new List<Transform>();


        public void Awake()
		{
			singleton();
		}


		public void Start()
		{
			spawnPlayer();
		}


		private void spawnPlayer()
		{
			// The order matters. This call fills wheelsAnchors and playerCarWheel for spawnWheels,
			// and spawnWheels fills the wheel objects that createPlayerVehicle puts on the axles.
			playerVehicleObject =  createPlayerVehicleObject(CarsResourcesContainer.instance.vehicleCreator);
			spawnWheels(wheelsAnchors, playerCarWheel, ref wheelsTransforms);

			playerVehicle = createPlayerVehicle(playerVehicleObject, wheelsTransforms);
		}


		private BasePlayerCar createPlayerVehicle(GameObject playerVehicleObject, List<Transform> wheelsTransforms)
		{
			// Adds the Vehicle component to the spawned body rather than to this object, then
			// fills its sub-objects in place.
			Vehicle playerVehicle = playerVehicleObject.AddComponent<Vehicle>();

			playerVehicle.initializeSpecifications(playerCarSpecs, playerCarData);

			Axle frontAxle = new Axle();
			Axle rearAxle = new Axle();

			frontAxle.axleType = Axle.AXLE.FRONT;
			rearAxle.axleType = Axle.AXLE.REAR;

			frontAxle.leftWheel = wheelObjFL;
			frontAxle.rightWheel = wheelObjFR;
			rearAxle.leftWheel = wheelObjRL;
			rearAxle.rightWheel = wheelObjRR;

			// Front is added before rear, so axle index 0 is the front and index 1 the rear.
			playerVehicle.carWheels.axles = new List<Axle>(2);
			playerVehicle.carWheels.axles.Add(frontAxle);
			playerVehicle.carWheels.axles.Add(rearAxle);
			
			// These handling and tilt values come from the global GameDataContainer, so they are
			// the same whichever body was chosen.
			playerVehicle.carWheels.wheelTurnAngle = GameDataContainer.instance.wheelTurnAngle;
			playerVehicle.carPhysics.vehicleMass = GameDataContainer.instance.vehicleMass;
			playerVehicle.carPhysics.forwardTiltAmount = GameDataContainer.instance.forwardTiltAmount;
			playerVehicle.carPhysics.sideTiltAmount = GameDataContainer.instance.sideTiltAmount;
			playerVehicle.carBody.vehicleBodyTransform = partsParent;
			playerVehicle.carBody.vehicleMesh = playerCarMeshRenderer;
			playerVehicle.carBody.paintColor = playerCarPaintColor;

			// Seven separate AudioSources on one GameObject, one per sound channel, so these
			// sounds can play at the same time.
			playerVehicle.carAudio.respawnSource = playerVehicle.gameObject.AddComponent<AudioSource>();
			playerVehicle.carAudio.nitroSource = playerVehicle.gameObject.AddComponent<AudioSource>();
			playerVehicle.carAudio.engineSource = playerVehicle.gameObject.AddComponent<AudioSource>();
			playerVehicle.carAudio.skidSource = playerVehicle.gameObject.AddComponent<AudioSource>();
			playerVehicle.carAudio.gearBoxSource = playerVehicle.gameObject.AddComponent<AudioSource>();
			playerVehicle.carAudio.crashSoundSource = playerVehicle.gameObject.AddComponent<AudioSource>();
			playerVehicle.carAudio.hitSoundSource = playerVehicle.gameObject.AddComponent<AudioSource>();

			return playerVehicle;
		}


		private GameObject createPlayerVehicleObject(VehicleCreatorModule creatorModule)
		{
			// The five lookups run first because Instantiate below needs playerCarBody and the
			// later steps read the other fields.
			playerCarBody = createCarBody(creatorModule); // set here
			playerCarWheel = createCarWheel(creatorModule); // set here
			playerCarPaintColor = createCarPaint(creatorModule); // set here
			playerCarSpecs = createCarSpecs(creatorModule); // set here
			playerCarData = createCarData(creatorModule); // set here

			float yAxisOffset = GameDataContainer.instance.yAxisSpawnOffset;

			// Spawn point is x 0, z 10, at a configured height; an offset of 1.5 gives (0, 1.5,
			// 10).
			Vector3 pos = new Vector3(0f, yAxisOffset, 10);
			Quaternion rot = Quaternion.identity;

			GameObject playerVehicleObject = Instantiate(playerCarBody, pos, rot);

			// The anchors, mesh renderer and parts parent are read from GarageCar first, then the
			// component itself is removed from the race car.
			wheelsAnchors = playerVehicleObject.GetComponent<GarageCar>().wheelsAnchors;
			playerCarMeshRenderer = playerVehicleObject.GetComponent<GarageCar>().bodyMeshObject;
			partsParent = playerVehicleObject.GetComponent<GarageCar>().partsParentTransform;
			
			if(playerVehicleObject.GetComponent<GarageCar>())
			{
				Destroy(playerVehicleObject.GetComponent<GarageCar>());
			}

			playerVehicleObject.name = "PlayerVehicle";

			return playerVehicleObject;
		}


		/// <summary>
		/// Each of the four blocks does the same steps. It instantiates the wheel prefab at an
		/// anchor's world position and rotation and copies the anchor's local scale. It parents the
		/// wheel to the anchor and swaps GarageWheel for a WheelObject rooted at that anchor.
		/// Finally it appends the transform to the list.
		/// </summary>
		private void spawnWheels(WheelsAnchors wheelsAnchors, GameObject wheelPrefab, ref List<Transform> wheelsTransforms)
		{
			Vector3 position = Vector3.zero;
			Vector3 localScale = Vector3.zero;
			Quaternion rotation = Quaternion.identity;
		
			position = wheelsAnchors.anchorFL.position;
			rotation = wheelsAnchors.anchorFL.rotation;		
			localScale = wheelsAnchors.anchorFL.localScale;
			
			GameObject wheelFL = Instantiate(wheelPrefab, position, rotation);
			wheelFL.name = "WheelFL";

			wheelFL.transform.localScale = localScale;
			wheelFL.transform.parent = wheelsAnchors.anchorFL;

			if(wheelFL.GetComponent<GarageWheel>())
			{
				Destroy(wheelFL.GetComponent<GarageWheel>());
			}

			wheelObjFL = wheelFL.AddComponent<WheelObject>();
			// Only the left wheels (FL and RL) get inverseSpinDirection; the right ones keep the
			// default.
			wheelObjFL.inverseSpinDirection = true;
			wheelObjFL.setRootTransform(wheelsAnchors.anchorFL);
			
			wheelsTransforms.Add(wheelFL.transform);


			position = wheelsAnchors.anchorFR.position;
			rotation = wheelsAnchors.anchorFR.rotation;		
			localScale = wheelsAnchors.anchorFR.localScale;
			
			GameObject wheelFR = Instantiate(wheelPrefab, position, rotation);
			wheelFR.name = "WheelFR";
			
			wheelFR.transform.localScale = localScale;
			wheelFR.transform.parent = wheelsAnchors.anchorFR;

			if(wheelFR.GetComponent<GarageWheel>())
			{
				Destroy(wheelFR.GetComponent<GarageWheel>());
			}

			wheelObjFR = wheelFR.AddComponent<WheelObject>();
			wheelObjFR.setRootTransform(wheelsAnchors.anchorFR);

			wheelsTransforms.Add(wheelFR.transform);


			position = wheelsAnchors.anchorRL.position;
			rotation = wheelsAnchors.anchorRL.rotation;		
			localScale = wheelsAnchors.anchorRL.localScale;
			
			GameObject wheelRL = Instantiate(wheelPrefab, position, rotation);
			wheelRL.name = "WheelRL";
			
			wheelRL.transform.localScale = localScale;
			wheelRL.transform.parent = wheelsAnchors.anchorRL;

			if(wheelRL.GetComponent<GarageWheel>())
			{
				Destroy(wheelRL.GetComponent<GarageWheel>());
			}

			wheelObjRL = wheelRL.AddComponent<WheelObject>();
			wheelObjRL.inverseSpinDirection = true;
			wheelObjRL.setRootTransform(wheelsAnchors.anchorRL);
			
			wheelsTransforms.Add(wheelRL.transform);


			position = wheelsAnchors.anchorRR.position;
			rotation = wheelsAnchors.anchorRR.rotation;		
			localScale = wheelsAnchors.anchorRR.localScale;
			
			GameObject wheelRR = Instantiate(wheelPrefab, position, rotation);
			wheelRR.name = "WheelRR";
			
			wheelRR.transform.localScale = localScale;
			wheelRR.transform.parent = wheelsAnchors.anchorRR;
			
			if(wheelRR.GetComponent<GarageWheel>())
			{
				Destroy(wheelRR.GetComponent<GarageWheel>());
			}

			wheelObjRR = wheelRR.AddComponent<WheelObject>();
			wheelObjRR.setRootTransform(wheelsAnchors.anchorRR);
			
			wheelsTransforms.Add(wheelRR.transform);		
		}


		/// <summary>
		/// Returns the prefab itself, not an instance; the first slot whose garage prefab name
		/// equals bodyResourceName wins, and with no match it logs an error and returns null.
		/// </summary>
		private GameObject createCarBody(VehicleCreatorModule creatorModule)
		{
			string requiredBodyResourceName = creatorModule.bodyResourceName;

			foreach (CarDataSlot carDataSlot in CarsResourcesContainer.instance.carsDataSlots)
			{
				if(carDataSlot.carObject.garageCarPrefab.name == requiredBodyResourceName)
				{
					return carDataSlot.carObject.garageCarPrefab.gameObject;
				}
			}

			Debug.LogError("Target car body object is not present in resources");

			return null;
		}


		/// <summary>
		/// Same first-match name lookup over wheelsDataSlots; returns null after logging when
		/// nothing matches.
		/// </summary>
		private GameObject createCarWheel(VehicleCreatorModule creatorModule)
		{
			string requiredWheelResourceName = creatorModule.wheelResourceName;

			foreach (WheelDataSlot wheelSlot in CarsResourcesContainer.instance.wheelsDataSlots)
			{
				if(wheelSlot.wheelObject.garageWheelPrefab.name == requiredWheelResourceName)
				{
					return wheelSlot.wheelObject.garageWheelPrefab.gameObject;
				}
			}

			Debug.LogError("Target wheel object is not present in resources");

			return null;
		}


		/// <summary>
		/// Matches on the paint prefab's name but returns its colour; falls back to Color.black
		/// when no slot matches.
		/// </summary>
		private Color createCarPaint(VehicleCreatorModule creatorModule)
		{
			string requiredPaintResourceName = creatorModule.paintResourceName;

			foreach (PaintDataSlot paintSlot in CarsResourcesContainer.instance.paintDataSlots)
			{
				if(paintSlot.paintObject.garagePaintPrefab.name == requiredPaintResourceName)
				{
					return paintSlot.paintObject.garagePaintColor;
				}
			}

			Debug.LogError("Target paint object is not present in resources");

			return Color.black;
		}


		private PermanentCarData createCarData(VehicleCreatorModule creatorModule)
		{
			// Uses the body resource name, so the data comes from the same car slot as the body; a
			// new PermanentCarData is returned on a miss.
			string requiredBodyResourceName = creatorModule.bodyResourceName;

			foreach (CarDataSlot carDataSlot in CarsResourcesContainer.instance.carsDataSlots)
			{
				if(carDataSlot.carObject.garageCarPrefab.name == requiredBodyResourceName)
				{
					return carDataSlot.carData;
				}
			}

			Debug.LogError("Target car data object is not present in resources");

			return new PermanentCarData();
		}


		private CarSpecifications createCarSpecs(VehicleCreatorModule creatorModule)
		{
			// Same body-name lookup as createCarData; on a miss it returns specifications built
			// from zero arguments and false.
			string requiredBodyResourceName = creatorModule.bodyResourceName;

			foreach (CarDataSlot carDataSlot in CarsResourcesContainer.instance.carsDataSlots)
			{
				if(carDataSlot.carObject.garageCarPrefab.name == requiredBodyResourceName)
				{
					return carDataSlot.carSpecs;
				}
			}

			Debug.LogError("Target car specs object is not present in resources");

			return new CarSpecifications(0, 0, 0, 0, 0, 0, 0, 0, 0, false, 0, 0);
		}



		#region ISingleton implementation

		/// <summary>
		/// Keeps the first instance; a later one destroys its whole GameObject at once, not only
		/// this component.
		/// </summary>
		public void singleton()
		{
			if (instance == null)
			{
				instance = this;
			}
			else
			{
				DestroyImmediate(gameObject);
			}
		}

		#endregion
	}
}
