/*
 * Base of every interface element: construction registers it with Interface.Instance, and die
 * unregisters it along with its whole subtree. Elements form a parent tree from which position,
 * depth and visibility are derived. ScreenRect offsets by the parent's origin, attachToParent puts
 * zed one above the parent's, and Visible is false when any ancestor is hidden.
 */
using System.Collections.Generic;
using Sargon;
using Ur;

namespace Pixels.Interface
{
    public abstract class InterfaceElement
    {
        public abstract void render();
        public abstract void input(InputState state);
        public abstract void tick();

        public Rect localPosition;


        public int zed=0;


        public Tooltip tooltip = new Tooltip("", "");

        public InterfaceElement()
        {
            children = new List<InterfaceElement>();

            Interface.Instance.elementAdded(this);
            visible = true;
        }


        public InterfaceElement parent
        {
            get;
            private set;
        }

        public List<InterfaceElement> children
        {
            get;
            private set;
        }

        public bool visible;

        public void die()
        {
            // Iterates a copy because each child's die removes that child from this children list.
            foreach (InterfaceElement iE in children.ToArray())
                iE.die();

            if (parent != null)
                parent.children.Remove(this);

            Interface.Instance.elementRemoved(this);
        }

        public void attachToParent(InterfaceElement parent)
        {
            this.parent = parent;
            parent.children.Add(this);
            // zed is copied once at attach time, so the parent's zed must be set before its
            // children are attached.
            zed = parent.zed + 1;
        }

        public Ur.Rect ScreenRect
        {
            get
            {
                if (parent == null)
                    return localPosition;

                // A close button at local (740, 0) inside a window at (50, 50) lands at (790, 50)
                // and keeps its own size.
                return new Rect(parent.ScreenRect.x0 + localPosition.x0, parent.ScreenRect.y0 + localPosition.y0, localPosition.w, localPosition.h);
            }
        }

        public virtual bool respondsToHilite { get { return false; } }


        internal bool IsHilit { get { return Interface.Instance.hilitElement == this; } }

        public bool Visible
        {
            get
            {
                if (parent == null)
                    return visible;

                return visible && parent.Visible;
            }
        }
    }
}
