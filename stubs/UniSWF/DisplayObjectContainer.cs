// Stand-in for pumpkin.display.DisplayObjectContainer (uniSWF, the Flash player plug-in for Unity; the SWF art is
// missing): an ordered list of child display objects (index 0 at the back); children on the stage know their stage.
// Its bounds join its own box with every child's bounds (hidden ones too, as in Flash) placed by the child's x, y, scale.
using System.Collections.Generic;
using UnityEngine;

namespace pumpkin.display
{
    public class DisplayObjectContainer : DisplayObject
    {
        private readonly List<DisplayObject> _children = new List<DisplayObject>();

        public int numChildren
        {
            get { return _children.Count; }
        }

        // Adds on top; a child of another container is moved here.
        public void addChild(DisplayObject displayObject)
        {
            if (displayObject.parent != null) displayObject.parent.removeChild(displayObject);
            _children.Add(displayObject);
            displayObject.parent = this;
            displayObject.SetStage(stage);
        }

        public void removeChild(DisplayObject displayObject)
        {
            if (displayObject == null || !_children.Remove(displayObject)) return;
            displayObject.parent = null;
            displayObject.SetStage(null);
        }

        public void removeChildAt(int index)
        {
            removeChild(_children[index]);
        }

        public override DisplayObject getChildAt(int id)
        {
            return _children[id];
        }

        public override DisplayObject getChildByName(string name)
        {
            return _children.Find(c => c.name == name);
        }

        public int getChildIndex(DisplayObject displayObject)
        {
            return _children.IndexOf(displayObject);
        }

        public void setChildIndex(DisplayObject displayObject, int index)
        {
            if (!_children.Remove(displayObject)) return;
            _children.Insert(System.Math.Max(0, System.Math.Min(index, _children.Count)), displayObject);
        }

        internal override Rect? LocalBounds()
        {
            Rect? r = base.LocalBounds();
            foreach (DisplayObject child in _children)
            {
                Rect? c = child.LocalBounds();
                if (c == null) continue;
                float ax = child.x + c.Value.xMin * child.scaleX, bx = child.x + c.Value.xMax * child.scaleX;
                float ay = child.y + c.Value.yMin * child.scaleY, by = child.y + c.Value.yMax * child.scaleY;
                float x0 = Mathf.Min(ax, bx), x1 = Mathf.Max(ax, bx), y0 = Mathf.Min(ay, by), y1 = Mathf.Max(ay, by);
                if (r != null)
                {
                    x0 = Mathf.Min(x0, r.Value.xMin); x1 = Mathf.Max(x1, r.Value.xMax);
                    y0 = Mathf.Min(y0, r.Value.yMin); y1 = Mathf.Max(y1, r.Value.yMax);
                }
                r = new Rect(x0, y0, x1 - x0, y1 - y0);
            }
            return r;
        }

        internal override void SetStage(Stage s)
        {
            base.SetStage(s);
            foreach (DisplayObject child in _children) child.SetStage(s);
        }

        // This object's descendants, parents before children, back to front.
        internal void CollectDescendants(List<DisplayObject> into)
        {
            foreach (DisplayObject child in _children)
            {
                into.Add(child);
                DisplayObjectContainer c = child as DisplayObjectContainer;
                if (c != null) c.CollectDescendants(into);
            }
        }
    }
}
