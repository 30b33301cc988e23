// Stand-in for NGUI's UIAtlas and UISpriteData: the sprites an atlas holds, found by name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		return spriteList.Find(sprite => sprite.name == name);
	}
}

[System.Serializable]
public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}
