using UnityEngine;

//Currently there are 3 types of geographical features: Mountains, Hills and Plateaus.

[System.Serializable]
public enum FeatureType{Mountains, Hills, Plateaus}
