// Stand-in for SpriteBase (SpriteManager 2 / EZ GUI, not available here): the sprite type named by the animation
// completion delegate.
public abstract class SpriteBase : SpriteRoot
{
}
