/*
 * Maps a section number to an environment. Sections 4, 8 and 12 always get fixed types. Otherwise
 * a stage within its Limit picks randomly once and then repeats that pick.
 */
using UnityEngine;

//舞台类,随机环境
class Stage
{
	public LevelType Level=LevelType.Null;
	public int Limit;
	public LevelType[] LevelTypes;
	
	public Stage(int limit,LevelType[] lts)
	{
		Limit=limit;
		LevelTypes=lts;
	}
	
	public LevelType RandomLevel(int lv)
	{
		LevelType level=LevelType.Null;
		switch(lv)
		{
			case 4:
				level=LevelType.Neve;
				break;
			case 8:
				level=LevelType.Desert;
				break;
			case 12:
				level=LevelType.Mountain;
				break;
		}
		// The fixed types are returned whatever the Limit.
		if(level==LevelType.Null && Limit>=lv)
		{
			if(Level!=LevelType.Null)
			{
				level=Level;			
			}else
			{
				level=Level=LevelTypes[Random.Range(0,LevelTypes.Length)];
			}
		}
		
		return level;
	}
}
