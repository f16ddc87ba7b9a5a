// Stand-in for ShareITControlManager (ShareIT sharing plug-in, native side not available here): the kinds of share
// activity it reports, and a share that prints what would be shared to standard output.
public static class ShareITControlManager
{
	public enum ShareITReturnTypes
	{
		AssignToContact,
		CopyToPasteboard,
		Mail,
		Message,
		Facebook,
		Twitter,
		Weibo,
		Print,
		SaveToCameraRoll,
	}

	public static void Share(string text)
	{
		System.Console.WriteLine("[share] " + text);
	}
}
