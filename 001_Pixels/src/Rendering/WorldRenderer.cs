/*
 * Draws the world map every render trigger and handles mouse and keyboard every input trigger,
 * sharing one camera between the two. frame finds the tile under the cursor and adds terrain,
 * reticle and structure sprites to baseCanvas, each with a depth value built from the tile centre.
 * input opens a build menu on Q for a visible tile, and its button handlers pay the cost through
 * canBuild and doBuild and then spawn a construction site. input also sets the tooltip and pans
 * and zooms the camera. Both methods step back from world interaction while
 * Interface.Interface.Instance.hilitElement is set, that is, while the cursor is over an interface
 * element.
 */
using System;
using System.Linq;
using Ur;
using Sargon;
using Pixels.Logic;
using Pixels.Interface;
using Structures = Pixels.Logic.Structures;

namespace Pixels.Rendering {
    public class WorldRenderer:State {
        public Camera camera;
        /// <summary>
        /// Created once and set as Render.canvas at the start of every frame.
        /// </summary>
        public Canvas baseCanvas = new Canvas(0);
        /// <summary>
        /// Tile under the cursor as found by the last frame; null while an interface element is
        /// highlighted. input looks up its own local tile and does not read this field.
        /// </summary>
        public Tile hilitTile;

		/// <summary>
		/// Registers frame on the render trigger and input on the input trigger; both use the
		/// camera built here.
		/// </summary>
		public WorldRenderer() {
			camera = new Camera();
            register_method(Trigger.RENDER, frame);
            register_method(Trigger.INPUT, input);
		}
        private void frame() {
            // Cleared first, so a UI element under the cursor leaves no tile highlighted for this
            // frame.
            hilitTile = null;
            crds2 mouseInWorld = camera.unproject(Mouse.coords);
            if (Interface.Interface.Instance.hilitElement == null) {
                hilitTile = World.Map[Maths.myfloor(mouseInWorld.x), Maths.myfloor(mouseInWorld.y)];
            }
            // Sorting is switched on for the canvas the sprites below are added to, so the zed
            // values set in the loop can order them.
            baseCanvas.doSort = true;
            bool fov = false;
            Render.canvas = baseCanvas;
            int xstart = 0, ystart = 0, xend = 0, yend = 0;
            crds2 topleft = camera.unproject(new crds2(0, 0));
            crds2 bottomright = camera.unproject(new crds2(Screen.w, Screen.h));
            if (fov) {
                xstart = Maths.myfloor(bottomright.x);
                ystart = Maths.myfloor(bottomright.y);
                xend = Maths.myfloor(topleft.x) + 1;
                yend = Maths.myfloor(topleft.y) + 1;
                xstart = Maths.choke(xstart, 0, World.Map.Width - 1);
                xend = Maths.choke(xend, 0, World.Map.Width - 1);
            } else {
                xstart = 0;
                ystart = 0;
                xend = World.Map.Width - 1;
                yend = World.Map.Height - 1;
            }
            // Rows are clamped into [0, Height - 1] after either branch.
            ystart = Maths.choke(ystart, 0, World.Map.Height - 1);
            yend = Maths.choke(yend, 0, World.Map.Height - 1);

            for (int j = ystart; j <= yend; j++) {
                for (int i = xstart; i <= xend; i++) {
                    Tile t = World.Map[i, j];
                    crds2 p = camera.project(t.worldCenter);
                    // Dark tiles draw nothing, not even their structure or the reticle; the
                    // projection above is computed before this check.
                    if (t.visibility == Visibility.dark) continue;
                    // Terrain sprites are looked up by the enum name, so TerrainType.fertile needs
                    // a texture named "fertile".
                    string textureRef = t.Type.ToString();
                    Sprite s = Render.sprite(textureRef, p, camera.zoom, true);
                    // Rocks keep the sprite's default origin; every other terrain is anchored at
                    // (0.5, 0.75), the same as structures.
                    if (textureRef!="rocks")
                        s.overrideOrigin(0.5f, 0.75f);
                    // Depth is the tile centre's y minus its x: a centre at (2, 5) gives 3, and
                    // one at (5, 2) gives -3.
                    s.zed = t.worldCenter.y - t.worldCenter.x;
                    // Sprites are created anew each frame, so the colour is set every time: white
                    // by default, dark grey for discoverable tiles.
                    s.color = new Color(1, 1, 1, 1);
                    if (t.visibility==Visibility.discoverable) {
                        s.color = new Color(0.2f, 0.2f, 0.2f, 1);
                    }
                    if (t== hilitTile) {
                        Sprite s2 = Render.sprite("reticle", p, camera.zoom, true);
                        // The reticle gets a fixed depth of 200 instead of one derived from the
                        // tile position.
                        s2.zed = 200;
                    }
                    if (t.HasStructure) {
                        // Structure textures are named after the StructureType, e.g.
                        // "hydroponicFarm"; a site still being built uses "constructionSite".
                        textureRef = t.StructureOnTile.MyType.ToString();
                        Sprite s2 = Render.sprite(textureRef, p, camera.zoom, true);
                        s2.overrideOrigin(0.5f, 0.75f);
                        s2.color = new Color(1, 1, 1, 1);
                        // Structure depth is the terrain depth plus 10.5: for a centre at (2, 5)
                        // the terrain gets 3 and the structure gets 13.5.
                        s2.zed = 10 + t.worldCenter.y - t.worldCenter.x + 0.5f;
                    }
                }
            }
        }

        /// <summary>
        /// True when the colony's accumulated resources cover the type's construction cost from
        /// GlobalConsts; nothing is spent here.
        /// </summary>
        bool canBuild(StructureType type) {
            return World.Colony.accumulatedResources.hasEnough(GlobalConsts.getStructureConsts(type).constructionCost);
        }
        /// <summary>
        /// Deducts the same cost that canBuild checks. Each click handler calls it only after
        /// canBuild has returned true, and before it spawns the site.
        /// </summary>
        void doBuild(StructureType type) {
            World.Colony.accumulatedResources.subtractCost(GlobalConsts.getStructureConsts(type).constructionCost);
        }
        /// <summary>
        /// Q opens the build menu for the tile under the cursor; after that come the tooltip,
        /// panning with R held, and wheel zoom.
        /// </summary>
        private void input() {
            crds2 mouseInWorld = camera.unproject(Mouse.coords);
            // This local hides the field and is recomputed here whatever the UI state. Every click
            // handler below captures it, so a button builds on the tile that was highlighted when
            // Q was pressed, not on the tile under the mouse at the moment of the click.
            Tile hilitTile = World.Map[Maths.myfloor(mouseInWorld.x), Maths.myfloor(mouseInWorld.y)];
            if (Keys.Q.pressed()) {
                // A menu opens only when no UI element is under the cursor, a tile was found, and
                // that tile is fully visible; discoverable and dark tiles open no menu.
                if (Interface.Interface.Instance.hilitElement == null) {
                    if (hilitTile != null) {
                        if(hilitTile.visibility == Visibility.visible) {
                            // Building is offered only on empty fertile and rocks tiles.
                            if(!hilitTile.HasStructure && (hilitTile.Type == TerrainType.fertile || hilitTile.Type == TerrainType.rocks)) {
                                // A menu already open for another tile is replaced.
                                foreach (InterfaceElement doomed in Interface.Interface.Instance.buildWindow.children.ToArray()) {
                                    // Iterating a ToArray copy keeps the loop over a fixed list
                                    // while die runs; only Buttons are removed, and other children
                                    // of the window stay.
                                    if (doomed is Button) doomed.die();
                                }
                                // A small transparent button at (560, 8) acts as the close
                                // control: it removes all buttons and hides the window without
                                // building anything.
                                Button b = new Button("", 560, 8, 32, 32);
                                b.attachToParent(Interface.Interface.Instance.buildWindow);
                                b.color = new Color(0, 0, 0, 0);
                                b.Click += delegate () {
                                    foreach (InterfaceElement doomed in Interface.Interface.Instance.buildWindow.children.ToArray()) {
                                        if (doomed is Button) doomed.die();
                                    }
                                    Interface.Interface.Instance.buildWindow.hide();
                                };
                                // Fertile tiles offer only the farm; rocks offer six structures.
                                if (hilitTile.Type== TerrainType.fertile) {
                                    // The farm button sits at (30, 50) and is 128 pixels square.
                                    int bx = 30, by = 50;
                                    #region hydroponicFarm
                                    string name = "Farm";
                                    Button theButton = new Button(name, bx, by, 128, 128);
                                    theButton.textureID = "hydroponicFarm";
                                    theButton.color = Color.white;
                                    theButton.attachToParent(Interface.Interface.Instance.buildWindow);
                                    theButton.Click += delegate () {                                        
                                        // If the colony cannot pay, the click does nothing and the
                                        // menu stays open; otherwise the cost is paid before the
                                        // site is spawned.
                                        if (canBuild(StructureType.hydroponicFarm)) doBuild(StructureType.hydroponicFarm);else return;                                        
                                        // The spawned structure is cast to ConstructionSite, and
                                        // eventualType records what the site will become.
                                        Structures.ConstructionSite csite = (Structures.ConstructionSite)World.Colony.spawnStructure(StructureType.constructionSite, hilitTile.x, hilitTile.y);
                                        csite.eventualType = StructureType.hydroponicFarm;
                                        // Only the farm changes terrain, turning the fertile tile
                                        // into rocks.
                                        hilitTile.changeType(TerrainType.rocks);
                                        foreach (InterfaceElement doomed in Interface.Interface.Instance.buildWindow.children.ToArray()) {
                                            if (doomed is Button) doomed.die();
                                        }
                                        Interface.Interface.Instance.buildWindow.hide();
                                    };
                                    Interface.Interface.Instance.buildWindow.show();
                                    #endregion
                                }
                                // This is a separate if, not an else. A fertile tile does not
                                // reach it when the menu opens, because its terrain turns to rocks
                                // only when the farm button is clicked later.
                                if (hilitTile.Type == TerrainType.rocks) {
                                    // Rocks buttons are placed 200 pixels apart, three per row.
                                    // Technoforge, solar collector and habitat sit at y 50 and x
                                    // 30, 230 and 430. Laboratory, reactor and antenna sit at y
                                    // 270, after by += 220 and bx is reset to 30.
                                    int bx = 30, by = 50;
                                    #region technoForge
                                    string name = "Technoforge";
                                    Button theButton = new Button(name, bx, by, 128, 128);
                                    theButton.textureID = "technoForge";
                                    theButton.attachToParent(Interface.Interface.Instance.buildWindow);
                                    theButton.color = Color.white;
                                    theButton.Click += delegate () {
                                        // Each handler below repeats the farm's steps: check and
                                        // pay the cost, spawn a construction site on the tile, set
                                        // its eventual type, clear the buttons and hide the
                                        // window. Unlike the farm, these leave the terrain as
                                        // rocks.
                                        if (canBuild(StructureType.technoForge)) doBuild(StructureType.technoForge);else return;
                                        Structures.ConstructionSite csite = (Structures.ConstructionSite)World.Colony.spawnStructure(StructureType.constructionSite, hilitTile.x, hilitTile.y);
                                        csite.eventualType = StructureType.technoForge;
                                        foreach (InterfaceElement doomed in Interface.Interface.Instance.buildWindow.children.ToArray()) {
                                            if (doomed is Button) doomed.die();
                                        }
                                        Interface.Interface.Instance.buildWindow.hide();
                                    };
                                    bx += 200;
                                    #endregion
                                    #region solarcollector
                                    name = "Solar Collector";
                                    theButton = new Button(name, bx, by, 128, 128);
                                    theButton.textureID = "solarCollector";
                                    theButton.color = Color.white;
                                    theButton.attachToParent(Interface.Interface.Instance.buildWindow);
                                    theButton.Click += delegate () {
                                        if (canBuild(StructureType.solarCollector)) doBuild(StructureType.solarCollector);else return;
                                        Structures.ConstructionSite csite = (Structures.ConstructionSite)World.Colony.spawnStructure(StructureType.constructionSite, hilitTile.x, hilitTile.y);
                                        csite.eventualType = StructureType.solarCollector;
                                        foreach (InterfaceElement doomed in Interface.Interface.Instance.buildWindow.children.ToArray()) {
                                            if (doomed is Button) doomed.die();
                                        }
                                        Interface.Interface.Instance.buildWindow.hide();
                                    };
                                    bx += 200;
                                    #endregion
                                    #region habitatModule
                                    name = "Habitat Module";
                                    theButton = new Button(name, bx, by, 128, 128);
                                    theButton.color = Color.white;
                                    theButton.textureID = "habitatModule";
                                    theButton.attachToParent(Interface.Interface.Instance.buildWindow);
                                    theButton.Click += delegate () {                                        
                                        if (canBuild(StructureType.habitatModule)) doBuild(StructureType.habitatModule);else return;
                                        Structures.ConstructionSite csite = (Structures.ConstructionSite)World.Colony.spawnStructure(StructureType.constructionSite, hilitTile.x, hilitTile.y);
                                        csite.eventualType = StructureType.habitatModule;
                                        foreach (InterfaceElement doomed in Interface.Interface.Instance.buildWindow.children.ToArray()) {
                                            if (doomed is Button) doomed.die();
                                        }
                                        Interface.Interface.Instance.buildWindow.hide();
                                    };
                                    by += 220;
                                    bx =30;
                                    #endregion

                                    #region laboratory
                                    name = "Laboratory";
                                    theButton = new Button(name, bx, by, 128, 128);
                                    theButton.color = Color.white;
                                    theButton.textureID = "laboratory";
                                    theButton.attachToParent(Interface.Interface.Instance.buildWindow);
                                    theButton.Click += delegate () {
                                        if (canBuild(StructureType.laboratory)) doBuild(StructureType.laboratory); else return;
                                        Structures.ConstructionSite csite = (Structures.ConstructionSite)World.Colony.spawnStructure(StructureType.constructionSite, hilitTile.x, hilitTile.y);
                                        csite.eventualType = StructureType.laboratory;
                                        foreach (InterfaceElement doomed in Interface.Interface.Instance.buildWindow.children.ToArray()) {
                                            if (doomed is Button) doomed.die();
                                        }
                                        Interface.Interface.Instance.buildWindow.hide();
                                    };
                                    bx += 200;
                                    #endregion
                                    #region nuclearReactor
                                    name = "Nuclear Reactor";
                                    theButton = new Button(name, bx, by, 128, 128);
                                    theButton.textureID = "nuclearReactor";
                                    theButton.color = Color.white;
                                    theButton.attachToParent(Interface.Interface.Instance.buildWindow);
                                    theButton.Click += delegate () {                                       
                                        if (canBuild(StructureType.nuclearReactor)) doBuild(StructureType.nuclearReactor); else return;
                                        Structures.ConstructionSite csite = (Structures.ConstructionSite)World.Colony.spawnStructure(StructureType.constructionSite, hilitTile.x, hilitTile.y);
                                        csite.eventualType = StructureType.nuclearReactor;
                                        foreach (InterfaceElement doomed in Interface.Interface.Instance.buildWindow.children.ToArray()) {
                                            if (doomed is Button) doomed.die();
                                        }
                                        Interface.Interface.Instance.buildWindow.hide();
                                    };
                                    bx += 200;
                                    #endregion
                                    #region antenna
                                    name = "Antenna";
                                    theButton = new Button(name, bx, by, 128, 128);
                                    theButton.textureID = "antenna";
                                    theButton.color = Color.white;
                                    theButton.attachToParent(Interface.Interface.Instance.buildWindow);
                                    theButton.Click += delegate () {                                        
                                        if (canBuild(StructureType.antenna)) doBuild(StructureType.antenna); else return;
                                        Structures.ConstructionSite csite = (Structures.ConstructionSite)World.Colony.spawnStructure(StructureType.constructionSite, hilitTile.x, hilitTile.y);
                                        csite.eventualType = StructureType.antenna;
                                        foreach (InterfaceElement doomed in Interface.Interface.Instance.buildWindow.children.ToArray()) {
                                            if (doomed is Button) doomed.die();
                                        }
                                        Interface.Interface.Instance.buildWindow.hide();
                                    };
                                    bx += 200;
                                    #endregion

                                    Interface.Interface.Instance.buildWindow.show();
                                }
                            }
                        }
                    }
                }
            }
            // The tooltip follows the tile under the cursor only while no UI element is
            // highlighted; otherwise it is not set here.
            if(hilitTile!=null)
            if (Interface.Interface.Instance.hilitElement == null) {
                    Interface.Interface.tooltip = World.generateTooltipForTile(hilitTile);
            }

            // Panning and zooming are skipped while the cursor is over the interface.
            if (Interface.Interface.Instance.hilitElement != null) return;

            crds2 previous;
            crds2 current;
            if (Keys.R.held()) {
                // Unprojects the mouse position of the previous input and of the current one. For
                // example, world (10, 4) then (11, 4) gives a delta of (-1, 0), which moves the
                // camera against the drag so the map follows the mouse.
                previous = camera.unproject(Mouse.coords - Mouse.delta);
                current = camera.unproject(Mouse.coords);
                crds2 delta = previous - current;
                camera.coords = camera.target = camera.target + delta;
            }
            if (Mouse.wheel != 0) {
                // Each wheel unit changes zoom by 0.1, so a wheel value of 2 adds 0.2; the result
                // is then clamped into [minZoom, maxZoom].
                camera.zoom += Mouse.wheel * .1f;
                if (camera.zoom > camera.maxZoom) camera.zoom = camera.maxZoom;
                if (camera.zoom < camera.minZoom) camera.zoom = camera.minZoom;
            }
        }
        private void renderTile(Tile t) {
            crds2 p = camera.project(t.worldCenter);
        }
    }
}
