/*
 * Base ScriptableObject for data containers; every hook is an empty virtual that subclasses
 * override, as AudioDataContainer does with initializeContainer.
 */
using UnityEngine;
namespace Assets.Source.DataControl.Base{
	public class BaseDataContainer :ScriptableObject{
		public virtual void initializeContainer(){

		}
		public virtual void updateEditor(){

		}
		public virtual void saveContainer(){

		}
		public virtual void loadContainer(){

		}
		public virtual void createContainerData(){
		}
		public virtual void resetContainer(){
		}
	}
}
