/*
 * Holds one room's unlock threshold, star totals, flags and a fixed array of 25 levels, and
 * serializes the room fields followed by every level in order. ResetInfo numbers the levels from 1
 * and leaves only the first one available.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class RoomInfo
{
	public int starForOpen;
	public int star;
	public int timeStar;

	public bool enable;
	public bool opened;
	
	public int lCount;
	public LevelInfo[] levels;

	public RoomInfo()
	{
		lCount = 25;
		
		levels = new LevelInfo[lCount];
		
		for(int i=0; i < lCount; i++)
			levels[i] = new LevelInfo();

		ResetInfo();
	}

	public virtual void ResetInfo()
	{
		starForOpen = 0;
		star = 0;
		timeStar = 0;
		enable = false;
		opened = false;

		for(int i = 0; i < lCount; i++)
		{
			levels[i].ResetInfo();
			levels[i].id = i + 1;
		}
		levels[0].isSet = true;
		levels[0].state = -1;
	}

	/// <summary>
	/// Rebuilds both totals from every level, e.g. levels with 3 and 2 stars give star = 5.
	/// </summary>
	public virtual void UpdateInfo()
	{
		int tstar = 0;
		int ttimestar = 0;
		
		for(int i=0; i < lCount; i++)
		{
			tstar += levels[i].star;
			ttimestar += levels[i].timeStar;
		}
		
		this.star = tstar;
		this.timeStar = ttimestar;
	}

	public virtual void Write(BinaryWriter writer)
	{
		writer.Write(starForOpen);
		writer.Write(star);
		writer.Write(timeStar);
		writer.Write(enable);
		writer.Write(opened);
		
		for(int i=0; i < lCount; i++)
			levels[i].Write(writer);
	}

	/// <summary>
	/// Reads exactly lCount levels, so the data must have been written with the same level count.
	/// </summary>
	public virtual void Read(BinaryReader reader)
	{
		starForOpen = reader.ReadInt32();
		star = reader.ReadInt32();
		timeStar = reader.ReadInt32();
		enable = reader.ReadBoolean();
		opened = reader.ReadBoolean();

		for(int i=0; i < lCount; i++)
			levels[i].Read(reader);
	}
}
