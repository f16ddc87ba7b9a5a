using UnityEngine;
using Xunit;

public class MessageTests
{
	public class Hearer : MonoBehaviour
	{
		public int scored;
		void _OnScorePrey(MessageOnScorePrey msg) { scored++; }
	}

	// A message reaches a GameObject listener and a component listener of its channel once each, and no other channel's.
	[Fact]
	public void AMessageReachesEachListenerOfItsChannelOnce()
	{
		Host.Reset();
		var byObject = new GameObject("byObject").AddComponent<Hearer>();
		var byComponent = new GameObject("byComponent").AddComponent<Hearer>();
		var otherChannel = new GameObject("other").AddComponent<Hearer>();
		Messenger.instance.Listen("hunt", byObject.gameObject);
		// A second Listen with the same GameObject must not make it hear twice.
		Messenger.instance.Listen("hunt", byObject.gameObject);
		Messenger.instance.Listen("hunt", byComponent);
		Messenger.instance.Listen("ui", otherChannel);

		// Constructing the message is all that sends it; the test counts on that alone reaching
		// the "hunt" channel.
		new MessageOnScorePrey(null);

		Assert.Equal(1, byObject.scored);
		Assert.Equal(1, byComponent.scored);
		Assert.Equal(0, otherChannel.scored);
	}

	// A destroyed listener is skipped.
	[Fact]
	public void ADestroyedListenerHearsNothing()
	{
		Host.Reset();
		var gone = new GameObject("gone").AddComponent<Hearer>();
		Messenger.instance.Listen("hunt", gone.gameObject);
		Object.Destroy(gone.gameObject);
		// Unity destroys an object only at the end of the frame, so a step is needed before the
		// destroyed listener is really gone.
		Host.Step(0.02f);
		new MessageOnScorePrey(null);
		// The C# object can still be read after its GameObject is destroyed.
		Assert.Equal(0, gone.scored);
	}
}
