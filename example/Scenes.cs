// The scenes the engine would load from its scene files, built in code: objects, components,
// tags, layers, colliders, prefabs and inspector values. Art is a blank placeholder; texts a scene
// would hold are short plain placeholders. Objects are named after the fields that hold them.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Intro", BuildIntro);
		Host.RegisterScene("SceneIntro", BuildSceneIntro);
		Host.RegisterScene("Title", BuildTitle);
		Host.RegisterScene("Menu", BuildMenu);
		Host.RegisterScene("GameMenu", BuildGameMenu);
		Host.RegisterScene("Shop", BuildShop);
		Host.RegisterScene("Game", BuildGame);
	}

	static void BuildGame()
	{
		BuildGameWorld();
		BuildGameUI();
		LinkGameWorld();
		LinkGameUI();
	}

	/// <summary>A new object, under the parent when one is given (local position zero).</summary>
	public static GameObject Make(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A new object holding one component of the type.</summary>
	public static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>A scene object by name, inactive ones too (for wiring while the scene is built).</summary>
	public static GameObject Named(string name)
	{
		foreach (GameObject go in Host.SceneObjects()) if (go.name == name) return go;
		return null;
	}

	static readonly Texture2D s_blank = new Texture2D(1, 1);
	/// <summary>Blank placeholder art.</summary>
	public static Texture2D Blank() { return s_blank; }

	public static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }

	public static Material Mat(string name, string shader = "Diffuse")
	{
		Material m = new Material(new Shader(shader));
		m.name = name;
		m.mainTexture = s_blank;
		return m;
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName = "")
	{
		UISprite sprite = Add<UISprite>(name, parent);
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>A trigger box of the given size on the object.</summary>
	public static BoxCollider Box(GameObject go, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	/// <summary>An Animation with the named clips, each of the given length.</summary>
	public static Animation Clips(GameObject go, float length, params string[] names)
	{
		Animation anim = go.AddComponent<Animation>();
		foreach (string n in names) anim.AddClip(n, length);
		return anim;
	}
}
