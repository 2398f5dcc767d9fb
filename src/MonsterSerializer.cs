/*
 * Converts a Monster to and from a single semicolon-separated line of ten fields. The fields run
 * in order: last update time, type id, instance id, level, exp, hunger, name, use count, artifact
 * id and creation time. Times use the round-trip "O" format and are converted to UTC when parsed.
 * Deserialize returns MonsterData, leaving the type and artifact lookup to MonsterFactory.
 */
using System;
using System.Globalization;

public static class MonsterSerializer
{
	private const string TIME_FORMAT = "O"; 

	public static string Serialize (Monster monster)
	{
		return monster.LastUpdateTime.ToString (TIME_FORMAT) + ";" +
		monster.TypeId + ";" +
		monster.MonsterId + ";" +
		monster.Level + ";" +
		monster.Exp + ";" +
		monster.Hunger + ";" +
		monster.MonsterName + ";" +
		monster.UseCount + ";" +
		((monster.ArtifactEquipped == null) ? string.Empty : monster.ArtifactEquipped.id) + ";" +
		monster.CreationTime.ToString (TIME_FORMAT);
	}

	public static MonsterData Deserialize (string data)
	{
		// Fields are found purely by position, so no field may contain a semicolon.
		string[] monDataString = data.Split (';');

		DateTime time = DateTime.ParseExact (monDataString [0], TIME_FORMAT, CultureInfo.InvariantCulture).ToUniversalTime ();
		string typeId = monDataString [1];
		string instanceId = monDataString [2];
		int level = int.Parse (monDataString [3]);
		float exp = float.Parse (monDataString [4]);
		float hunger = float.Parse (monDataString [5]);
		string name = monDataString [6];
		int useCount = int.Parse (monDataString [7]);
		string artifactId = monDataString [8];
		DateTime creationTime = DateTime.ParseExact (monDataString [9], TIME_FORMAT, CultureInfo.InvariantCulture).ToUniversalTime ();
									
		return new MonsterData (
			time,
			typeId,
			instanceId,
			level,
			exp,
			hunger,
			name,
			useCount,
			artifactId,
			creationTime
		);
	}
}
