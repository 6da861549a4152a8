using UnityEngine;
using TMPro;

/// <summary>
/// Helpers that build objects from code and load them from Resources: materials from
/// "Materials/", sprites from "Sprites/", prefabs by their own path.
/// </summary>
public class ToolkitUtils
{
	public static GameObject InstantiateResource(string path)
	{
		GameObject prefab = (GameObject)Resources.Load(path);
		GameObject g = Object.Instantiate(prefab);
		// Named after the resource rather than Unity's "(Clone)" name.
		g.name = prefab.name;
		return g;
	}

	/// <summary>
	/// A null parent leaves the object at the scene root.
	/// </summary>
	public static T CreateScriptedObject<T>(Transform parent, string name) where T : MonoBehaviour
	{
		return CreateGameObject(name, parent).AddComponent<T>();
	}

	public static GameObject CreateGameObject(string name, Transform parent)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = Vector3.zero;
		g.transform.localRotation = Quaternion.identity;
		g.transform.localScale = Vector3.one;
		return g;
	}

	public static Material GetResourceMaterial(string name)
	{
		return (Material)Resources.Load("Materials/" + name);
	}

	public static void UpdateMaterial(GameObject gameObject, Material material)
	{
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>(true)) r.sharedMaterial = material;
	}

	public static void ChangeLayer(GameObject gameObject, int layer)
	{
		// The object itself comes first in its own GetComponentsInChildren list.
		foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = layer;
	}

	/// <summary>
	/// Keeps the horizontal view of minAspect on narrower screens by widening the vertical field
	/// of view: at 720x1280 (0.5625) and minAspect 0.75 the tangent of the half angle grows by 4/3.
	/// </summary>
	public static void UpdateCameraAspect(Camera camera, float minAspect)
	{
		float aspect = (float)Screen.width / Screen.height;
		if (aspect < minAspect)
		{
			float halfTan = Mathf.Tan(0.5f * camera.fieldOfView * Mathf.Deg2Rad) * minAspect / aspect;
			camera.fieldOfView = 2f * Mathf.Atan(halfTan) * Mathf.Rad2Deg;
		}
	}

	public static TextMeshPro CreateTextMeshPro(Transform parent, string text)
	{
		TextMeshPro tm = CreateGameObject("Text", parent).AddComponent<TextMeshPro>();
		tm.text = text;
		return tm;
	}

	/// <summary>
	/// Centred label for titles and numbers.
	/// </summary>
	public static TextMeshPro CreateCenteredTextMeshPro(Transform parent, string text)
	{
		TextMeshPro tm = CreateTextMeshPro(parent, text);
		tm.alignment = TextAlignmentOptions.Center;
		return tm;
	}

	public static SpriteRenderer CreateSpriteRenderer(Transform parent, string spriteName)
	{
		SpriteRenderer sr = CreateGameObject("Sprite", parent).AddComponent<SpriteRenderer>();
		sr.sprite = Resources.Load<Sprite>("Sprites/" + spriteName);
		return sr;
	}
}
