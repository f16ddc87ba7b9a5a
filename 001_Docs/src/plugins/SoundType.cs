// Kinds of sound SoundManager2 keeps a volume and a mute switch for.
public enum SoundType
{
	/// <summary>
	/// Each value has its own volume, mute flag and saved key.
	/// </summary>
	Music,
	Sfx,
	Voice
}
