// Stand-in for PackedSprite (SpriteManager 2 / EZ GUI, not available here): the animated sprite component; all its
// behaviour is in AutoSpriteBase and SpriteRoot.
public class PackedSprite : AutoSpriteBase
{
}
