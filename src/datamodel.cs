/*
 * Shared enums; Layers pins explicit Unity layer numbers for Player and Debug.
 */
using UnityEngine;

enum Layers {
	Player = 8,
    Debug = 15,
}

public enum MenuObjType
{
    Buty,
    Drzwi,
    Tabliczka,
    Gnojek,
    Klucz,
    None
}

public enum TriggerType
{
    Death,
}

public enum AvatarM
{
	Los,
	Mucha,
	Dzieciak,
	Mama,
	General,
	Ptak,
	Mysliwy,
	None
}
