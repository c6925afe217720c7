using UnityEngine;
namespace EasyAR{
     /// <summary>
     /// This script must be attach on a game-object that is the sibling object of DefaultEasyARArchitecture (usually attach on same object with ImageTrackerBehaviour if use default structure) and define as last sibling object of DefaultEasyARArchitecture.
     /// </summary>
	public class ImageTrackerBehaviour : ImageTrackerBaseBehaviour
	{
		 
	}
}
