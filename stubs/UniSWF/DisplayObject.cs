// Stand-in for pumpkin.display.DisplayObject (uniSWF, the Flash player plug-in for Unity; the SWF art is missing):
// a node of the display list with name, position, scale, colour, visibility and its parent and stage. Without the
// art it draws nothing, so its bounds are empty (width and height 0) at its own origin.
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

        // No art: nothing drawn, so the size is 0.
        public float width { get { return 0f; } }
        public float height { get { return 0f; } }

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

        // The (empty) bounds of this object in the coordinates of targetIn.
        public Rectangle getBounds(DisplayObject targetIn)
        {
            float gx, gy, tx, ty;
            LocalToGlobal(0f, 0f, out gx, out gy);
            if (targetIn == null) return new Rectangle(gx, gy, 0f, 0f);
            targetIn.GlobalToLocal(gx, gy, out tx, out ty);
            return new Rectangle(tx, ty, 0f, 0f);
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
