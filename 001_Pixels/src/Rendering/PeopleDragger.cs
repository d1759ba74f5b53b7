/*
 * Keeps one draggable icon per colonist. Idle icons go in a row along the bottom-left of the
 * screen, and assigned icons sit over their target's tile, placed through the world camera. The
 * constructor hooks tick, render and input handlers. Input recomputes every icon's position and
 * state, highlights the icon nearest the mouse, and uses Q press and release to start and end a
 * drag. On release, the grabbed colonist is assigned to the highlighted tile if canAssignTo allows
 * it, and is otherwise unassigned. The icon dictionary is rebuilt at each turn start, and render
 * draws every icon as a temporary sprite into the drag canvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ur;
using Sargon;
using Pixels.Logic;
using Pixels.Interface;

namespace Pixels.Rendering
{
    public class PeopleDragger : State
    {
        #region Things
        public Canvas dragCanvas = null;
        public readonly WorldRenderer wr;
        public readonly Camera camera;
        public Pixels.Interface.Window idlePeopleWindow;

        /// <summary>
        /// Keyed by Colonist.uniqueID. createIcon uses Dictionary.Add, which throws on an ID
        /// already present, so constructPeopleIcons clears first and input checks ContainsKey
        /// before creating.
        /// </summary>
        private Dictionary<int, PeopleIcon> peopleIcons = new Dictionary<int, PeopleIcon>();

        #region Icons state
        /// <summary>
        /// Set by startDrag and cleared by releaseDrag. While it is set, updateAsIdle and
        /// updateAsAssigned pin that icon to the mouse.
        /// </summary>
        internal PeopleIcon grabbedIcon = null;
        public PeopleIcon hilitIcon = null;
        #endregion

        #endregion


        #region Methods

        #region construction
        public PeopleDragger(WorldRenderer wr)
        {
            this.wr = wr;
            camera = wr.camera;

            register_method(Trigger.TICK, tick);
            register_method(Trigger.RENDER, render);
            register_method(Trigger.INPUT, input);
            constructPeopleIcons();
            // Rebuilds every icon at each turn start, so the dictionary matches
            // World.Colony.allColonists.
            World.TurnStart += new Action(newTurn);
            dragCanvas = Interface.Interface.Instance.myCanvas;
        }

        void newTurn()
        {
            constructPeopleIcons();
        }
        #endregion

        #region Tick
        void tick()
        {
        }

        #endregion

        #region render
        void render()
        {
            // Render.sprite adds to whatever Render.canvas holds, so it must point here before the
            // icons draw. It stays pointing here afterwards.
            Render.canvas = dragCanvas;
            foreach (PeopleIcon p in peopleIcons.Values)
                p.render();
        }
        #endregion

        #region input

        void input()
        {
            // Cleared first, so it stays null when no icon is close enough to the mouse.
            hilitIcon = null;


            List<Colonist> IdleColonists = new List<Colonist>(World.Colony.idleColonists);
            // Copying and sorting gives each colonist a fixed slot index i for this pass without
            // changing the colony's own collection.
            IdleColonists.Sort();

            int i = 0;
            // Any exception thrown during layout is caught by the empty catch below. It ends the
            // remaining updates for this pass, and highlighting still runs.
            try
            {
                #region Iterates among all colonists and updates their states (Includes selection of icons).
                foreach (Colonist c in IdleColonists)
                {
                    // A colonist added since the last rebuild (unfrozen during the day) gets its
                    // icon here.
                    if (!peopleIcons.ContainsKey(c.uniqueID)) createIcon(c);
                    peopleIcons[c.uniqueID].updateAsIdle(i);
                    i++;
                }

                foreach (Structure s in World.Colony.allStructures)
                {
                    if (s.AssignedColonists.Count > 0)
                    {
                        // The counter restarts for each structure, so each target's icons stack
                        // from slot 0.
                        i = 0;
                        List<Colonist> AssignedColonists = new List<Colonist>(s.AssignedColonists);
                        AssignedColonists.Sort();
                        foreach (Colonist c in AssignedColonists)
                        {
                            peopleIcons[c.uniqueID].updateAsAssigned(s, i++);
                        }
                    }
                }

                foreach (IAssignationTarget s in World.Map.allExternalHandles)
                {
                    i = 0;
                    List<Colonist> AssignedColonists = new List<Colonist>(s.ListColonists());
                    AssignedColonists.Sort();
                    foreach (Colonist c in AssignedColonists)
                    {
                        peopleIcons[c.uniqueID].updateAsAssigned(s, i++);
                    }
                }
            }
            catch { };
            #region pick a grabbed icon by calculating distance to each icon.
            PeopleIcon hilt = null;
            // The threshold is a squared distance, so only icons within about 34.6 pixels of the
            // mouse (sqrt 1200) qualify. The nearest one wins.
            float min_dist = 1200;
            foreach (PeopleIcon p in peopleIcons.Values)
            {
                var dist = p.screenPos.dist_squared(Mouse.coords);
                if (dist < min_dist)
                {
                    hilt = p;
                    min_dist = dist;
                }
            }
            hilitIcon = hilt;
            #endregion
            #endregion


            if (Keys.Q.pressed())
                if (hilitIcon != null)
                    startDrag(hilitIcon);

            // Runs on every Q release. With nothing grabbed it only resets grabbedIcon to null.
            if (Keys.Q.released())
                releaseDrag();
        }

        private void releaseDrag()
        {
            if (grabbedIcon != null)
            {
                // A drop over a highlighted tile attempts an assignment. A drop anywhere else
                // unassigns the colonist.
                if (wr.hilitTile != null)
                {
                    tryDropAtTile(grabbedIcon, wr.hilitTile);
                }
                else { dropAtIdle(grabbedIcon); }
            }

            grabbedIcon = null;
        }

        private void tryDropAtTile(PeopleIcon icon, Tile atTile)
        {
            if (icon.colonist.canAssignTo(atTile))
            {
                icon.colonist.assignToTile(atTile);
            }
            else
            {
                dropAtIdle(icon);
            }
        }

        private void dropAtIdle(PeopleIcon icon)
        {
            // Unassigns by clearing AssignedToTarget. The icon then takes the idle layout on a
            // later pass if the colonist appears in idleColonists.
            icon.colonist.AssignedToTarget = null;
        }

        private void startDrag(PeopleIcon icon)
        {
            grabbedIcon = icon;
        }
        #endregion

        #region People Icon

        public class PeopleIcon
        {
            #region Fields
            /// <summary>
            /// One of State.
            /// </summary>
            public State state;
            #region Parents
            private readonly PeopleDragger dragger;
            public readonly Colonist colonist;
            #endregion

            public enum State { idle, dragged, assigned }
            #region Placement
            /// <summary>
            /// Actual Screen Position of the people icon.
            /// </summary>
            public crds2 screenPos;

            /// <summary>
            /// Start of the List, in screen cords
            /// </summary>
            crds2 idleStart = new crds2(8, Screen.h - 20);

            /// <summary>
            /// Ofset of the list.
            /// </summary>
            crds2 idleOffset = new crds2(20, 0);
            #endregion

            float scale = 1;
            #endregion

            #region Methods

            #region Method Constructors
            public PeopleIcon(Colonist colonist, PeopleDragger parent)
            {
                this.colonist = colonist;
                this.dragger = parent;

                // This is only the initial state; each input pass overwrites it.
                state = (colonist.Idle ? State.idle : State.assigned);
            }
            #endregion

            #region Iteration

            internal void updateAsIdle(int positionInList)
            {
                // Slots step 20 pixels to the right. For example, slot 3 lands at (8 + 60,
                // Screen.h - 20) = (68, Screen.h - 20).
                screenPos = idleStart + idleOffset * positionInList;
                state = State.idle;

                if (dragger.grabbedIcon == this)
                {
                    screenPos = Mouse.coords;
                    state = State.dragged;
                }

                scale = 1;
            }
            internal void updateAsAssigned(IAssignationTarget s, int positionInTarget)
            {
                if (dragger.grabbedIcon == this)
                {
                    screenPos = Mouse.coords;
                    state = State.dragged;
                }
                else
                {
                    // The offsets are in world units. Icons shift 0.45 along x and stack 0.2 apart
                    // along y, so slot 0 sits at y - 0.32 and slot 2 at y + 0.08. The point is
                    // then projected and raised by 32 times zoom pixels, which is 3.2 at zoom 0.1.
                    crds3 z = s.getTile().worldCenter;
                    z.x -= 0.45f;
                    z.y += -0.32f + positionInTarget * 0.2f;
                    screenPos = dragger.camera.project(z);
                    screenPos.y -= dragger.camera.zoom * 32;

                    // Assigned icons scale with the camera zoom, while idle and dragged icons are
                    // drawn at scale 1.
                    scale = dragger.camera.zoom;
                    state = State.assigned;
                }
            }
            #endregion

            #region Draw
            internal void render()
            {
                Sprite s;
                if (state == State.assigned)
                {
                    // Assigned icons use the isometric image; idle and dragged icons use the
                    // frontal image.
                    s = Render.sprite(colonist.getIsometricIcon(), screenPos, scale, true);
                }
                else
                    s = Render.sprite(colonist.getFrontalIcon(), screenPos, 1, true);

                // Idle and dragged icons get zed 1000, while assigned icons keep the zed
                // Render.sprite gave them.
                if (state != State.assigned)
                    s.zed = 1000;
                s.color = new Color(1, 1, 1, 1);
            }
            #endregion
            #endregion
        }
        #endregion
        #region People Queuing

        /// <summary>
        /// Idle people needs to be listed in Colony, not here.
        /// </summary>
        public void constructPeopleIcons()
        {
            // create icons for everyone.
            peopleIcons.Clear();
            foreach (var h in World.Colony.allColonists)
                createIcon(h);
        }

        private PeopleIcon createIcon(Colonist c)
        {
            PeopleIcon p = new PeopleIcon(c, this);
            peopleIcons.Add(c.uniqueID, p);
            return p;
        }

        #endregion


        #endregion


    }

}
