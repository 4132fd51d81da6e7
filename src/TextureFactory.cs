using System.Collections;
using UnityEngine;

/// <summary>
/// A plain singleton, made on first use (objects ask for it in Awake, before any scene object
/// exists). Each texture is loaded once and kept across scenes; a missing one stays null.
/// </summary>
[System.Serializable]
public class TextureFactory
{
	private Hashtable textures = new Hashtable();
	private static TextureFactory instance;

	public static TextureFactory GetInstance()
	{
		if (instance == null) instance = new TextureFactory();
		return instance;
	}

	public virtual Texture2D FindOrCreateTexture(string name, string path)
	{
		if (name == null) return null;
		if (!textures.ContainsKey(path + name))
		{
			textures[path + name] = Resources.Load(path + name, typeof(Texture2D)) as Texture2D;
		}
		return textures[path + name] as Texture2D;
	}
}
