// Stand-in for UVAnimation (SpriteManager 2 / EZ GUI, not available here): a named frame animation. The frames
// themselves (UV rectangles of the missing art) are only counted.
public class UVAnimation
{
	public const int DefaultFrameCount = 10;

	public string name;
	public float framerate = 15f;
	// 0: play once; -1: loop forever; n > 0: play n more times after the first.
	public int loopCycles = 0;
	public int frameCount = DefaultFrameCount;

	public UVAnimation()
	{
	}

	public UVAnimation(string name)
	{
		this.name = name;
	}

	public int GetFrameCount()
	{
		return frameCount;
	}
}
