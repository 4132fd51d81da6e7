/*
 * Holds one level's progress and writes or reads it as a fixed sequence of fields. Read must take
 * the same types in the same order that Write emits: four ints, a float, an int and a bool.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class LevelInfo
{
	public int id;

	//-1 - доступен	0 - недоступен	1 - пройден
	public int state;
	public int star;
	public int timeStar;
	public float time;
	public int score;
	public bool isSet;

	/// <summary>
	/// Resetting here makes a new level start unavailable, with its results zeroed.
	/// </summary>
	public LevelInfo()
	{
		ResetInfo();
	}
	
	public virtual void ResetInfo()
	{
		id = 0;
		state = 0 ;	
		star = 0;
		timeStar = 0;
		time = 0;
		score = 0;
		isSet = false;
	}
	
	public virtual void Write(BinaryWriter writer)
	{
		writer.Write(id);
		writer.Write(state);
		writer.Write(star);
		writer.Write(timeStar);
		writer.Write(time);
		writer.Write(score);
		writer.Write(isSet);
	}
	
	public virtual void Read(BinaryReader reader)
	{
		id = reader.ReadInt32();
		state = reader.ReadInt32();
		star = reader.ReadInt32();
		timeStar = reader.ReadInt32();
		time = reader.ReadSingle();
		score = reader.ReadInt32();
		isSet = reader.ReadBoolean();
	}
}
