using Assets.Source.Utilities;
using UnityEngine;
namespace Assets.Source.Containers{
	public class ContainerMaster :MonoBehaviour,ISingleton{
		//this will manager all objects distinguished under diffrent container types as well as ensure their approprite functionalities

		//the diffrent container types are: triggersContrainer, spawnpoints container, traffic container, tiles container.

		//each container type will handle the automation of that type of object, implementing each objects functionality,
		//lastly, inseting them into the scene.

		public static ContainerMaster instance;
		public Transform triggersContainer;
		public Transform spawnPointsContainer;
		public Transform trafficContainer;
		public Transform tilesContainer;
		public void Awake(){
			singleton ();
			intialize ();

		}
		void intialize(){
			// Missing containers are only logged, and Awake carries on.
			if(triggersContainer == null){
				Debug.LogError("Triggers container is null");
			}
			if(spawnPointsContainer == null){
				Debug.LogError("Spawn points container is null");
			}
			if(trafficContainer == null){
				Debug.LogError("Traffic container is null");
			}
			if(tilesContainer == null){
				Debug.LogError("Tiles container is null");
			}

		}
		public void singleton(){
			// The first instance to wake keeps the static reference. A later one destroys its
			// whole GameObject, with every other component on it.
			if(instance != null){
				// Awake still goes on to run intialize after this call.
				DestroyImmediate(gameObject);
			} else {
				instance = this;
			}
		}
	}
}
