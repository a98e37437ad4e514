/*
 * Holds layer and tag names as static strings, so scripts look them up by name.
 */
using UnityEngine;

public class GameplayTags : MonoBehaviour {
	public static string Layer_CollisionCreator = "CollisionCreator";

	public static string Layer_GUI = "GUI";
	public static string Tag_GUI = "GUI";
	
	public static string Tag_Player = "Player";
}
