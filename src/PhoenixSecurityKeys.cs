/*
 * Holds three static key strings; locationKey and multiplayerKey share one value.
 */
using UnityEngine;

public class PhoenixSecurityKeys {

	static public string locationKey = 坱.唒;
	static public string multiplayerKey = 坱.唒;
	static public string playerprefabKey = 坱.唓;
}
