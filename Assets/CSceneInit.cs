/*
 * Declares serializable inspector data pairing layer objects with a parallax factor, collision
 * object groups, and an empty scene component.
 */
using System;

using UnityEngine;



[Serializable]
public class SceneLayerDefinition
{
	public GameObject LayerObject;
	public float ParallaxRelation;
}

[Serializable]
public class SceneCollisionDefinition
{
	public GameObject GeneralObjects;
	public GameObject DestructibleObjects;
}

public class CSceneInit : MonoBehaviour
{
	void Awake ()
	{
	}
}
