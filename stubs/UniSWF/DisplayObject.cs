// Stand-in for pumpkin.display.DisplayObject (uniSWF, the Flash player plug-in for Unity; the SWF art is missing):
// a node of the display list with name, position, scale, colour, visibility and its parent and stage. Its bounds are
// its own box (a plain display object has none: it draws nothing; a blank placeholder clip has a nominal one, see
// MovieClip) joined with its children's, as in Flash; width and height are those bounds in its parent's coordinates.
using UnityEngine;
using pumpkin.events;
using pumpkin.geom;

namespace pumpkin.display
{
    public class DisplayObject : EventDispatcher
    {
        public string name;
        public Stage stage;          // the stage while this object is on it, else null
        public object userData;

        private DisplayObjectContainer _parent;

        public DisplayObjectContainer parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        public float x { get; set; }
        public float y { get; set; }
        public float rotation { get; set; }
        public float alpha { get; set; } = 1f;
        public float scaleX { get; set; } = 1f;
        public float scaleY { get; set; } = 1f;
        public bool visible { get; set; } = true;
        public Color colorTransform { get; set; } = new Color(1f, 1f, 1f, 1f);
        public bool hasClipRect { get; set; }
        public Rect clipRect { get; set; }

        // The size of the bounds with this object's own scale (0 if it has none).
        public float width { get { Rect? b = LocalBounds(); return b == null ? 0f : Mathf.Abs(b.Value.width * scaleX); } }
        public float height { get { Rect? b = LocalBounds(); return b == null ? 0f : Mathf.Abs(b.Value.height * scaleY); } }

        // The box this object itself draws, in its own coordinates; null: nothing.
        internal virtual Rect? OwnBox
        {
            get { return null; }
        }

        // The bounds in this object's own coordinates (null if empty).
        internal virtual Rect? LocalBounds()
        {
            return OwnBox;
        }

        // The pointer's x in this object's coordinates (the stage is the screen divided by the stage scale).
        public float mouseX
        {
            get
            {
                float stageX = Input.mousePosition.x / (stage != null ? stage.screenScaleX : 1f);
                float localX, localY;
                GlobalToLocal(stageX, 0f, out localX, out localY);
                return localX;
            }
        }

        // The bounds of this object in the coordinates of targetIn (the stage's if null); empty at its origin if none.
        public Rectangle getBounds(DisplayObject targetIn)
        {
            Rect b = LocalBounds() ?? new Rect(0f, 0f, 0f, 0f);
            float x0, y0, x1, y1;
            LocalToGlobal(b.xMin, b.yMin, out x0, out y0);
            LocalToGlobal(b.xMax, b.yMax, out x1, out y1);
            if (targetIn != null)
            {
                targetIn.GlobalToLocal(x0, y0, out x0, out y0);
                targetIn.GlobalToLocal(x1, y1, out x1, out y1);
            }
            return new Rectangle(Mathf.Min(x0, x1), Mathf.Min(y0, y1), Mathf.Abs(x1 - x0), Mathf.Abs(y1 - y0));
        }

        public virtual DisplayObject getChildAt(int id)
        {
            return null;
        }

        public virtual DisplayObject getChildByName(string name)
        {
            return null;
        }

        internal override EventDispatcher BubbleParent
        {
            get { return _parent; }
        }

        internal virtual void SetStage(Stage s)
        {
            stage = s;
        }

        internal void LocalToGlobal(float lx, float ly, out float gx, out float gy)
        {
            gx = lx; gy = ly;
            for (DisplayObject d = this; d != null; d = d._parent)
            {
                gx = d.x + gx * d.scaleX;
                gy = d.y + gy * d.scaleY;
            }
        }

        internal void GlobalToLocal(float gx, float gy, out float lx, out float ly)
        {
            if (_parent != null) _parent.GlobalToLocal(gx, gy, out gx, out gy);
            lx = scaleX != 0f ? (gx - x) / scaleX : 0f;
            ly = scaleY != 0f ? (gy - y) / scaleY : 0f;
        }
    }
}
