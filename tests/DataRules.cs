/*
 * Checks how the Data containers merge saved entries with a new table through Update and rewrite
 * saved entries in place through Synchronize, comparing their parallel arrays after each call.
 */
using Xunit;

public class DataRules
{
	static Task Goal(int id, int count) { return new PlayTime { ID = id, count = count }; }

	/// <summary>
	/// Passes id as the first and ninth argument and in the name, with the given state byte and
	/// zeros elsewhere.
	/// </summary>
	static RacerData Car(int id, byte state) { return new RacerData(id, 0, 0, 0, "Car" + id, "", 0, state, id, 0, 0, 0, 0); }

	[Fact]
	public void UpdateKeepsSavedEntriesAndTakesOnlyNewOnesPastTheOldLength()
	{
		Data.TaskInfo tasks = new Data.TaskInfo("key", new[] { Goal(1, 5), Goal(2, 6) });
		tasks.Recs[1] = true;
		// Against two saved goals only the third entry is new, so IDs 1 and 2 keep their counts
		// and Recs flag while ID 9 comes from the table.
		tasks.Update(new[] { Goal(7, 0), Goal(8, 0), Goal(9, 3) });
		Assert.Equal(new[] { 1, 2, 9 }, tasks.IDs);
		Assert.Equal(new[] { 5, 6, 3 }, tasks.Counts);
		Assert.Equal(new[] { false, true, false }, tasks.Recs);
		// A shorter table cuts the saved lists down to its length.
		tasks.Update(new[] { Goal(7, 0) });
		Assert.Equal(new[] { 1 }, tasks.IDs);

		Data.RacerInfo racers = new Data.RacerInfo(new System.Collections.Generic.List<RacerData> { Car(1, 3) });
		racers.Condition[0] = 4;
		RacerData upgraded = Car(2, 1);
		upgraded.LvTopSpeed = 2;
		// Index 0 keeps saved car 1 with state 3 and condition 4; index 1 takes the new car, whose
		// LvTopSpeed 2 shows as "0-2-0-0" and whose condition starts at 0.
		racers.Update(new[] { Car(5, 0), upgraded });
		Assert.Equal(1, racers.ID);
		Assert.Equal(new[] { 1, 2 }, racers.IDs);
		Assert.Equal(new[] { 3, 1 }, racers.States);
		Assert.Equal(new[] { "0-0-0-0", "0-2-0-0" }, racers.Lvs);
		Assert.Equal(new[] { 4, 0 }, racers.Condition);
	}

	[Fact]
	public void SynchronizeRewritesSavedEntriesInPlace()
	{
		Data.ItemInfo items = new Data.ItemInfo { IDs = new[] { 3, 4, 3 }, Counts = new[] { 1, 1, 1 } };
		// 150 is held at 99 and only the first entry with ID 3 changes; the absent ID 9 changes
		// nothing.
		items.Synchronize(3, 150);
		items.Synchronize(9, 5);
		Assert.Equal(new[] { 99, 1, 1 }, items.Counts);

		RacerData car = Car(1, 3);
		RankPlayer you = new RankPlayer(0, "You", 1, car) { Score = 700 };
		Data.RankInfo rank = new Data.RankInfo(new[] { new RankPlayer(4, "Max", 2, car) { Score = 900 }, new RankPlayer(6, "Ivy", 3, car) });
		// Entries are replaced by position, and HighScoreWeek takes 700 from the entry with ID 0.
		rank.Synchronize(new[] { you, new RankPlayer(4, "Max", 2, car) { Score = 900 } });
		Assert.Equal(new[] { 0, 4 }, rank.IDs);
		Assert.Equal(new[] { 700, 900 }, rank.Scores);
		Assert.Equal(700, rank.HighScoreWeek);
		Assert.Equal(1, rank.RacerID);

		Data.TaskInfo tasks = new Data.TaskInfo("key", new[] { Goal(1, 0), Goal(2, 0) });
		// A one-entry list rewrites only the first saved goal.
		tasks.Synchronize(new[] { Goal(3, 4) });
		Assert.Equal(new[] { 3, 2 }, tasks.IDs);
		Assert.Equal(new[] { 4, 0 }, tasks.Counts);
	}
}
