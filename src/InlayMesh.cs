/*
 * Wraps the root GameObject of a game mesh and keeps every constructed instance in the static
 * Meshes list until it is destroyed. The constructor creates, layers, stores and registers the
 * object. DestroyMesh unregisters and destroys it, and DestroyMeshes clears the list apart from an
 * exclusion list.
 */
using System.Collections.Generic;
using UnityEngine;

public class InlayMesh : IUpdate
{
	public static List<InlayMesh> _meshes = new List<InlayMesh>();
	public static List<InlayMesh> Meshes { get { return _meshes; } }

	// My GameObject
	public GameObject RootObject { get; set; }

	// My Rotation
	private Vector3 rootRotation = Vector3.zero;
	public Vector3 RootRotation
	{
		get { return rootRotation; }
		set 
		{ 
			rootRotation = value;
			RootObject.transform.localRotation = Quaternion.Euler (rootRotation);
		}
	}
	
	// My Scale
	private float rootScale = 1f;
	public float RootScale
	{
		get { return rootScale; }
		set
		{ 
			rootScale = value;
			RootObject.transform.localScale = rootScale * Vector3.one;
		}
	}

	/// <summary>
	/// Scales without storing: with RootScale 2, setting TmpScale to 1.5 gives local scale 3 while
	/// RootScale stays 2.
	/// </summary>
	public float TmpScale
	{
		get { return rootScale; }
		set
		{ 
			RootObject.transform.localScale = value * rootScale * Vector3.one;
		}
	}

	// Constructor
	public InlayMesh()
	{
		RootObject = new GameObject ("GameMesh");
		// Seen and picked through the game camera, which lays the game out.
		RootObject.layer = PuzzleInlay.GAME_LAYER;
		Meshes.Add (this);
		GameRoot.Instance.PlaceAtStorage (RootObject);
		PuzzleInlay.Instance.touchControl.InitMeshDictionary ();
	}

	// Destroy mesh
	public virtual void DestroyMesh()
	{
		Meshes.Remove (this);
		if (RootObject != null) { Object.Destroy (RootObject); }
		RootObject = null;
	}

	// Default update
	public virtual void MyUpdate(float dt) 
	{

	}

	public static void DestroyMeshes(List<InlayMesh> excludeList )
	{
		// CLEAN ALL GAME MESH
		for (int i=Meshes.Count-1; i>=0; i--)
		{
			if (Meshes [i] != null)
			{
				// Walking from the end keeps unvisited indices valid while DestroyMesh removes
				// entries from Meshes.
				if (excludeList == null || !excludeList.Contains (Meshes [i])) { Meshes [i].DestroyMesh (); }
			}
		}
		GameMaster.Instance.name = "GameMaster" + Meshes.Count;
	}

	public void SetMeshActive(bool active)
	{
		if (RootObject != null)
		{
			// Assigning parent keeps the world transform, so the local scale is reset to RootScale
			// after the move.
			if (RootObject.transform.parent != GameRoot.Instance.transform)
			{
				RootObject.transform.parent = GameRoot.Instance.transform;
				RootObject.transform.localScale = RootScale * Vector3.one;
			}
			RootObject.SetActive (active);
		}
	}

	public bool IsMeshActive()
	{
		return RootObject != null && RootObject.activeSelf;
	}

}
