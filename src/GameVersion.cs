/// <summary>
/// A major.minor.patch version, compared part by part; held by the CurrentVersion asset and kept
/// in the save.
/// </summary>
[System.Serializable]
public class GameVersion {

	public int major;
	public int minor;
	public int patch;

	/// <summary>
	/// Version 0.0.0, for the asset loader.
	/// </summary>
	public GameVersion() {
	}

	public GameVersion(int major, int minor, int patch) {
		this.major = major;
		this.minor = minor;
		this.patch = patch;
	}

	/// <summary>
	/// Negative, zero or positive as a is older than, equal to or newer than b; null is older than
	/// any version.
	/// </summary>
	private static int Compare(GameVersion a, GameVersion b) {
		if (ReferenceEquals(a, b)) return 0;
		if (ReferenceEquals(a, null)) return -1;
		if (ReferenceEquals(b, null)) return 1;

		if (a.major != b.major) return a.major.CompareTo(b.major);
		if (a.minor != b.minor) return a.minor.CompareTo(b.minor);
		return a.patch.CompareTo(b.patch);
	}

	public static bool operator <(GameVersion a, GameVersion b) {
		return Compare(a, b) < 0;
	}

	public static bool operator >(GameVersion a, GameVersion b) {
		return Compare(a, b) > 0;
	}

	public static bool operator ==(GameVersion a, GameVersion b) {
		return Compare(a, b) == 0;
	}

	public static bool operator !=(GameVersion a, GameVersion b) {
		return Compare(a, b) != 0;
	}

	public override bool Equals(object obj) {
		GameVersion other = obj as GameVersion;
		return !ReferenceEquals(other, null) && Compare(this, other) == 0;
	}

	public override int GetHashCode() {
		return (major * 397 + minor) * 397 + patch;
	}

	/// <summary>
	/// "major.minor.patch", e.g. "0.8.0"; the form the save keeps.
	/// </summary>
	public override string ToString() {
		return major + "." + minor + "." + patch;
	}
}
