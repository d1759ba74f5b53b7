/*
 * Builds and runs the on-screen interface. The constructor registers itself as Instance and then
 * creates windows, buttons and an opening message; each of these adds itself to elements through
 * InterfaceElement's constructor. Each tick updates every element and the side buttons'
 * visibility. Each render draws the overlay with resource counts, then the elements, then the
 * current tooltip, all on this state's canvas. On input the hilited element under the mouse is
 * picked and its tooltip taken, and then every element receives the input state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sargon;
using Ur;
using Pixels.Logic;

namespace Pixels.Interface
{
    public class Interface : Sargon.State
    {
        public Window turnLogWindow;
        public Window technologyWindow;
        public Window discoverWindow;

        public Window buildWindow;
        public Sargon.Canvas myCanvas;

        public Button UnfreezeButton;
        public Button WeatherButton;
        public Button DistressButton;

        public InterfaceElement hilitElement;

        public static Interface Instance { get; private set; }

        /// <summary>
        /// Shared and replaced by the hilited element's tooltip during input, so it keeps the last
        /// tooltip after the mouse leaves; it starts empty so that renderTooltip always has
        /// something to draw.
        /// </summary>
        public static Tooltip tooltip=new Tooltip("", ""); 

        public Interface()
        {
            
            // Must come first, because every Window, Button and Label created below registers
            // itself through Instance.
            Instance = this;
            myCanvas = new Sargon.Canvas(300);

            myCanvas.doSort = true;

            register_method(Sargon.Trigger.TICK, new SimpleCall(tick));
            register_method(Sargon.Trigger.RENDER, new SimpleCall(frame));
            register_method(Sargon.Trigger.INPUT, new SimpleCall(input));


            #region turn log

            turnLogWindow = new Window("Window", 50, 50, 800, 700);
            
            // A transparent, unlabelled close button over the top-right 60 by 60 corner of the
            // 800-wide window.
            var turnLogCloseButton = new Button("", 740, 0, 60, 60);
            turnLogCloseButton.attachToParent(turnLogWindow);
            turnLogCloseButton.Click += () => turnLogWindow.hide();
            turnLogCloseButton.color = new Color(0, 0, 0, 0);
            turnLogCloseButton.label = "";

            // Anchored to the bottom-right screen corner and attached to no window, so hiding
            // windows leaves it shown; its Click ends the turn, as the D3 key does.
            var endTurnButton= new Button("", Sargon.Screen.w - 223, Sargon.Screen.h  -61, 223, 61);
            endTurnButton.zed=400;
            endTurnButton.Click += () => World.Logic.commenceTurnEnd();
            endTurnButton.textureID = "end_turn_btn";

            turnLogWindow.hide();

            #endregion

            #region tech window

            technologyWindow = new TechWindow("Technologies", 20, 20, 800, 700);

            int yPosition = 60;

            // Every technology after none gets a button; buttons start at y 60 and step by 70, so
            // the third sits at 200.
            for (Technologies techID=Technologies.none; techID<Technologies.ubound; techID++)
            {
                if (techID == Technologies.none)
                    continue;

                var techButton = new TechButton(techID, 4, yPosition, 792, 40);
                yPosition += 70;

                techButton.attachToParent(technologyWindow);


                // Sets World.CurrentResearch only for a technology that is allowed and not yet
                // researched; any other click does nothing.
                techButton.Click += () =>
                {
                    if (Utilities.Allowed(techButton.techID))
                    if (!Utilities.Researched(techButton.techID))
                        World.CurrentResearch = techButton.techID;
                };


            }

            var techCloseButton = new Button("", 730, 0, 60, 60);
            techCloseButton.attachToParent(technologyWindow);
            techCloseButton.Click += () => technologyWindow.hide();
            techCloseButton.color = new Color(0, 0, 0, 0);
            techCloseButton.label = "";


            technologyWindow.hide();

            // Sits 16 pixels above the end turn button: Screen.h - 61 is that button's top edge,
            // and 39 is this button's own height.
            var openTechButton = new Button("", Screen.w - 182, Screen.h - 61-16-39,
                170, 39);
            openTechButton.Click += () => technologyWindow.show();

            Audio.play("music1", 0.65f, 0, 1);
            
            openTechButton.textureID = "open_tech_btn";

            #endregion

            createMessage("Are you alive, Captain? We have crashlanded on Persephone Prime! This planet is notorious for its nocturnal predators! We must scavenge what we can and get off this rock as soon as possible");

            buildWindow = new Window ("Window", 50, 50, 600, 500);

            buildWindow.hide ();

            var weatherButton = new SideButton (Sargon.Screen.w -79, 200, 79, 81, "symbol_cloud");
            // No Click handler is attached; it only carries a tooltip, and tick keeps it hidden
            // until weather_patterns is researched.
            weatherButton.tooltip=new Tooltip("Weather Baloon", "Get weather forecast for tomorrow");


            var unfreezeButton = new SideButton (Sargon.Screen.w -79, 280, 79, 81, "symbol_freeze");
            // Captures the pool reference once, so initializeAll must already have run. Because
            // the cost is checked first and subtracted only after unfreezing, nothing is spent
            // when the colony cannot afford it.
            var unfreezeCost=GlobalConsts.unfreezeCost;
            unfreezeButton.Click += () =>
            {
                if (World.Colony.accumulatedResources.hasEnough(unfreezeCost))
                {
                    World.Logic.unfreezePerson();
                    World.Colony.accumulatedResources.subtractCost(unfreezeCost);
                }
            };
            unfreezeButton.tooltip=new Tooltip("Cryogenic override", "Forcibly bring a colonist out of criogenic sleep.");
            // Symbols come from the pool's positive amounts, here Power 5 and Apples 3.
            unfreezeButton.tooltip.addSymbols(unfreezeCost);


            var distressButton = new SideButton (Sargon.Screen.w -79, 360, 79, 81, "symbol_radio");
            distressButton.tooltip=new Tooltip("Activate Distress Signal", "Maybe someone will hear our call");
            distressButton.tooltip.addSymbols(GlobalConsts.radioCost);
            // Paid like the unfreeze, checked first. Closing this message ends the game, because
            // isTerminal is true.
            distressButton.Click += () =>
            {
                if (World.Colony.accumulatedResources.hasEnough(GlobalConsts.radioCost))
                {
                    World.Colony.accumulatedResources.subtractCost(GlobalConsts.radioCost);
                    createMessage("We have activated a distress beacon! Help is on the way! Congratulations, we are finally getting off this rock!", true);
                }
            };



            // Stored so that tick can reset their visibility each time.
            WeatherButton = weatherButton;
            UnfreezeButton = unfreezeButton;
            DistressButton = distressButton;
        }

        #region elements

        /// <summary>
        /// Added to only by InterfaceElement's constructor and shrunk by die; the order of addition
        /// decides hilite priority.
        /// </summary>
        List<InterfaceElement> elements = new List<InterfaceElement>();

        internal void elementAdded(InterfaceElement element)
        {
            elements.Add(element);
        }

        internal void elementRemoved(InterfaceElement element)
        {
            elements.Remove(element);
        }

        #endregion

        void tick()
        {
            foreach (InterfaceElement iE in elements)
                iE.tick();

            // Recomputed on every tick, which overrides visibility set anywhere else; the distress
            // button shows only while World.RadarBuilt is true.
            UnfreezeButton.visible = true;

            WeatherButton.visible = Utilities.Researched(Technologies.weather_patterns);
            DistressButton.visible = World.RadarBuilt;
        }

        void frame()
        {
            // All following Render calls go to this canvas, in the order overlay, then elements in
            // list order, then tooltip.
            Render.canvas = myCanvas;

            renderInterfaceOverlay();

            foreach (InterfaceElement iE in elements)
                iE.render();

            //deal with tooltip

            

            renderTooltip();
        }

        void input()
        {
            var input = Input.state;

            // Cleared on every input pass so that no element stays hilited after the mouse leaves
            // it.
            hilitElement = null;

            resolveHilite();


            if (hilitElement != null)
                tooltip = hilitElement.tooltip;

            // Iterates a copy because a handler may create or destroy elements, for example a
            // message close button calling die, and either changes the list.
            foreach(InterfaceElement iE in elements.ToArray())
                iE.input(input);

            if(Keys.D3.pressed())
                World.Logic.commenceTurnEnd();

        }

        void resolveHilite()
        {
            try
            {
                // Later matches overwrite earlier ones, so of several overlapping responsive
                // elements the one added last is hilited.
                foreach (InterfaceElement iE in elements)
                    if (iE.Visible)
                        if (iE.respondsToHilite)
                            if (iE.ScreenRect.contains(Mouse.coords, 0.0f))
                                hilitElement = iE;
            }
            catch (Exception e) {  }
        }

        void renderInterfaceOverlay()
        {
            Render.spriteInBox("overlay_up", new Rect(0, 0, Screen.w, 70), true);
            Render.spriteInBox("overlay_left", new Rect(0, 70, 37, 564), true);
            Render.spriteInBox("overlay_right", new Rect(Screen.w - 34, 70, 34, 564), true);
            Render.spriteInBox("overlay_down", new Rect(0, Sargon.Screen.h - 86, Screen.w, 86), true);

            Render.symbolZ = 300;


            var cogTex = GlobalConsts.getResourceConsts(Resource.Cogs).icon;
            var appleTex = GlobalConsts.getResourceConsts(Resource.Apples).icon;
            var powerTex = GlobalConsts.getResourceConsts(Resource.Power).icon;
            var specialTex = GlobalConsts.getResourceConsts(Resource.Special).icon;

            // Counters sit along y 30 starting at x 30 and stepping 70: Apples, Cogs, Power and
            // Special, then the research and defence totals at 310 and 380.
            Render.Symbol(new crds2(30 , 30), appleTex, World.Colony.accumulatedResources[Resource.Apples]);
            Render.Symbol(new crds2(100, 30), cogTex, World.Colony.accumulatedResources[Resource.Cogs]);
            Render.Symbol(new crds2(170, 30), powerTex, World.Colony.accumulatedResources[Resource.Power]);
            Render.Symbol(new crds2(240, 30), specialTex, World.Colony.accumulatedResources[Resource.Special]);

            Render.Symbol(new crds2(310, 30), "icon_bulb", World.Colony.totalResearch);
            Render.Symbol(new crds2(380, 30), "icon_shield", World.Colony.totalDefense);
        }

        void renderTooltip()
        {
            // The title box is at y 20 and the subtitle at y 49 in size-16 characters, both
            // top-aligned; the symbols follow in a row from (530, 60), spaced 60 apart.
            var title=Render.textInBox(tooltip.largeText, new Ur.Rect (500, 20,600, 80),true);
            title.verticalAlign=Text.VAlign.Top;
            var subtitle=Render.textInBox(tooltip.smallText, new Ur.Rect (500, 49,600, 80), true);
            subtitle.verticalAlign=Text.VAlign.Top;
            subtitle.characterSize=16;

            var pos=new crds2(530,60);

            foreach(Tooltip.Symbol symbol in tooltip.symbols)
            {
                Render.Symbol(pos, symbol.iconID, symbol.amount, symbol.delta);
                pos+=new crds2(60 , 0);
            }
        }


        /// <summary>
        /// Builds an 800 by 700 window at the origin with a centred label inset 30 pixels on each
        /// side and a transparent close button in the top-right corner. Clicking it destroys the
        /// window and its children. The returned window is already registered and visible.
        /// </summary>
        public static Window createMessage(string messageString, bool isTerminal=false)
        {
            var messageWindow = new Window("", 0, 0, 800, 700);

            var messageLabel = new Label(messageString, 30, 30, 740, 640);
                messageLabel.attachToParent(messageWindow);
                messageLabel.verticalAlign = Text.VAlign.Center;
                messageLabel.horizontalAlign = Text.HAlign.Center;

            var closeButton = new Button("", 740, 0, 60, 60);
                closeButton.color=new Color(1, 1, 1, 0);
                
                closeButton.attachToParent(messageWindow);

                closeButton.Click += () =>
                {
                    messageWindow.die();
                    if (isTerminal)
                        Game.terminate();
                };

                return messageWindow;
        }
    }
}
