/*
 * UI controller with empty initialize and update methods; it also provides a lookup of the
 * GameSceneController object by name.
 */
using UnityEngine;
using CaltaDex;

namespace Labyrinth
{
public class GemeController : UIBaseObjectController {

	public static GameObject GetScenePrefabParent(){
		return GameObject.Find("GameSceneController").gameObject;
	}

	public void Initialize(){
	}

	public void UpdateScene(){
	}
}
}
