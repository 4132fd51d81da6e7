/*
 * Keeps the player's progress for each room and level in one persistent instance and stores it in
 * a binary file under the documents path. Awake keeps the first instance, builds three rooms and
 * resets them to defaults, then overwrites them from the file if it exists. Each method that
 * changes progress writes the whole state back straight away. The file holds the room count
 * followed by each room's data, and loading resizes the room array when the stored count differs.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class GameStatistic : MonoBehaviour
{
	public int roomCount;
	
	//RoomCount
	public RoomInfo[] rooms;

	string settingFile = "statistic.bin";

	static GameStatistic instance;
	public static GameStatistic GetInstance(){return instance;}

	public virtual void Awake()
	{
		// A later instance destroys its own game object, so the first one and its loaded data stay
		// in use across scenes.
		if(instance != null && instance != this)
			Destroy(gameObject);
		else
		{
			instance = this;
			SetRoomCount(3);
			// Defaults come before loading, so without a file room 0 is open and rooms 1 and 2
			// need 50 and 100 stars.
			ResetStatistic();
			LoadStatistic();
			DontDestroyOnLoad(gameObject);
		}
	}

	public virtual void SetRoomCount(int value)
	{
		roomCount = value;
		rooms = new RoomInfo[roomCount];

		for(int i=0; i < roomCount; i++)
			rooms[i] = new RoomInfo();
	}

	public virtual void ResetStatistic()
	{
		for(int i=0; i < roomCount; i++)
			rooms[i].ResetInfo();

		rooms[0].enable = true;
		rooms[1].starForOpen = 50;
		rooms[2].starForOpen = 100;
	}

	/// <summary>
	/// Sums the room totals, which UpdateInfo recomputes each time a level is passed.
	/// </summary>
	public virtual int GetTotalStarCount()
	{
		int totalCount = 0;
		
		for(int i=0; i < roomCount; i++)
			totalCount += rooms[i].star;
		
		return totalCount;
	}

	public virtual void EnableRoom(int roomId)
	{
		// Out-of-range ids are ignored, and nothing is saved.
		if((roomId >=0) && (roomId < roomCount))
		{
			rooms[roomId].enable = true;
			SaveStatistic();
		}
	}

	public virtual void SetLevelEnable(int roomId, int levelId)
	{
		rooms[roomId].levels[levelId].state = -1;
		rooms[roomId].levels[levelId].isSet = true;
		
		SaveStatistic();
	}

	/// <summary>
	/// Stores the level's results, then recomputes the room totals before saving, so
	/// GetTotalStarCount already includes the new stars.
	/// </summary>
	public virtual void SetLevelAsPassed( int roomId, int lId, int sCount, int tsCount, float lTime, int lScore )
	{
		rooms[roomId].levels[lId].state = 1;
		rooms[roomId].levels[lId].star = sCount;
		rooms[roomId].levels[lId].timeStar = tsCount;
		rooms[roomId].levels[lId].time = lTime;
		rooms[roomId].levels[lId].score = lScore;
		rooms[roomId].levels[lId].isSet = true;
		
		rooms[roomId].UpdateInfo();

		SaveStatistic();
	}


	public virtual void SaveStatistic()
	{
		// FileMode.Create truncates an existing file, so each save replaces the whole state.
		FileStream statisticFile = new FileStream( Global.GetDocumentsPath()+settingFile, FileMode.Create );

		if(statisticFile != null)
		{
			BinaryWriter writer = new BinaryWriter(statisticFile);

			writer.Write(roomCount);

			for(int i=0; i < roomCount; i++)
				rooms[i].Write(writer);

			writer.Close();
			statisticFile.Close();
		}
	}

	public virtual void LoadStatistic()
	{
		string statisticFilePath = Global.GetDocumentsPath()+settingFile;
		
		if(File.Exists(statisticFilePath))
		{
			FileStream statisticFile = new FileStream(statisticFilePath, FileMode.Open);
			
			BinaryReader reader = new BinaryReader(statisticFile);
			
			try
			{
				// The first int is the stored room count, followed by each room's fixed block of
				// fields.
				int size = reader.ReadInt32();
				
				if(size != roomCount)
					SetRoomCount(size);

				for(int i=0; i < roomCount; i++)
					rooms[i].Read(reader);
			}
			finally
			{
				reader.Close();
				statisticFile.Close();
			}
		}
	}

}
