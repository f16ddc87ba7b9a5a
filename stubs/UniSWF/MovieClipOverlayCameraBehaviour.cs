// Stand-in for MovieClipOverlayCameraBehaviour (uniSWF, the Flash player plug-in for Unity; the SWF art is missing):
// the component on the GUI camera object (named overlayCameraName) that owns the stage and draws it over the scene.
// Each engine frame (Update) it moves every playing clip on the stage on one frame, dispatches ENTER_FRAME to the
// stage's display objects, steps the tweens and completes the WWWMovieClip loads.
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.tweener;

public class MovieClipOverlayCameraBehaviour : MonoBehaviour
{
    public static string overlayCameraName = "MovieClipOverlayCamera";

    private static MovieClipOverlayCameraBehaviour _instance;
    private Stage _stage;

    // The behaviour on the object named overlayCameraName (added to it, or to a new object of that name, if missing).
    public static MovieClipOverlayCameraBehaviour instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = GameObject.Find(overlayCameraName);
                if (go == null) go = new GameObject(overlayCameraName);
                _instance = go.GetComponent<MovieClipOverlayCameraBehaviour>();
                if (_instance == null) _instance = go.AddComponent<MovieClipOverlayCameraBehaviour>();
            }
            return _instance;
        }
    }

    public Stage stage
    {
        get { return _stage ?? (_stage = new Stage()); }
    }

    public Vector2 stageScale
    {
        get { return new Vector2(stage.screenScaleX, stage.screenScaleY); }
        set { stage.screenScaleX = value.x; stage.screenScaleY = value.y; }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }

    private void Update()
    {
        List<DisplayObject> onStage = new List<DisplayObject>();
        stage.CollectDescendants(onStage);
        foreach (DisplayObject d in onStage)
        {
            MovieClipPlayer clip = d as MovieClipPlayer;
            if (clip != null && clip.stage == stage) clip.NextFrame();
        }
        foreach (DisplayObject d in onStage)
        {
            if (d.stage == stage && d.hasEventListener(CEvent.ENTER_FRAME)) d.dispatchEvent(new CEvent(CEvent.ENTER_FRAME));
        }
        Tweener.Step(Time.deltaTime);
        WWWMovieClip.CompleteLoads();
    }
}
