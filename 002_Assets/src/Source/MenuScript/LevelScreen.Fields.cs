using pumpkin.display;

// The field half of LevelScreen (LevelScreen.cs holds the methods); INIT_POSITION, ALIGNMENT and
// _mBase are PageGUI's.
public partial class LevelScreen
{
    private int COUNT_X_MAX;
    private int COUNT_Y_MAX;
    private float SPACE_BORDER_X;
    private float SPACE_BORDER_Y;
    private MovieClip _backgroundContainer;
    private MovieClip _contentContainer;
}
