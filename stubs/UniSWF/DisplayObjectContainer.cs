// Stand-in for pumpkin.display.DisplayObjectContainer (uniSWF, the Flash player plug-in for Unity; the SWF art is
// missing): an ordered list of child display objects (index 0 at the back); children on the stage know their stage.
using System.Collections.Generic;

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
