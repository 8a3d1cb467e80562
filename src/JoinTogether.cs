/*
 * Holds a plain material, five texture materials, a planet number and a hit flag, with no
 * behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class JoinTogether : MonoBehaviour {
	public Material PlainPlanet;
	public Material PlanetTexture1;
	public Material PlanetTexture2;
	public Material PlanetTexture3;
	public Material PlanetTexture4;
	public Material PlanetTexture5;

	public int planetNumber;
	public bool beenHit;
		
	public virtual void Main() {
	}
}
