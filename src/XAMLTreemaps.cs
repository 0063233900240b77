/*
 * Builds the application's main window in code: a navigation window with a top bar holding back
 * and forward image buttons and two title texts, above a navigation container that loads the first
 * page. The window's resources hold two button styles and two gray gradients. Activation events
 * swap the bar's background between the active and inactive gradient, and each navigation in the
 * container sets the buttons' enabled state from its history. A resource loader maps lowercased
 * resource names either to new page objects or to embedded byte streams tagged with a content
 * type, and keeps its name table in a static field. The application object registers that loader
 * and names the startup window, and an STA entry point runs it.
 */
namespace XAMLTreemaps {
using MSAvalon.Windows;
using MSAvalon.Windows.Navigation;
using MSAvalon.Windows.Controls;
using System.Windows;
using System.Collections;
using System.Windows.Media;
using System;
using System.IO;
using System.Xml.XPath;

/// <summary>
/// Main window. Every child element and resource is created in _InitializeThis, and the event
/// handlers below keep the bar background and the button states in step with the window and the
/// navigation history.
/// </summary>
public class Window1 : MSAvalon.Windows.Navigation.NavigationWindow 
{
    /// <summary>
    /// Parser context shared by both style parses. _EnsureParserContext sets it, and
    /// _InitializeThis points its Parent at the resource dictionary before each parse, so it must
    /// be set before either style method runs.
    /// </summary>
    MSAvalon.Windows.Serialization.ParserContext _pc;
    /// <summary>
    /// The bar canvas and the elements below it stay null until _InitializeThis assigns them. The
    /// activation handlers are attached before navBar is assigned, which is why they test it for
    /// null.
    /// </summary>
    protected internal MSAvalon.Windows.Controls.Canvas navBar;
    protected internal MSAvalon.Windows.Controls.Button backButton;
    protected internal MSAvalon.Windows.Controls.Button forwardButton;
    protected internal MSAvalon.Windows.Navigation.WindowNavigationContainer wNavContainer;
    
    bool removeJournalEntry = true;
    /// <summary>
    /// Starts true, is flipped by the Activated and Deactivated handlers, and is read by
    /// OnWindowLoaded to choose the gradient applied when the window loads.
    /// </summary>
    bool isWindowActive = true;
    /// <summary>
    /// All element construction, resource setup and event wiring happen in _InitializeThis.
    /// </summary>
    public Window1() {
        
        _InitializeThis();
        
    }
    
    
    /// <summary>
    /// Easy access to the application as a MyApp.
    /// </summary>
    private new MyApp Application { 
        get {
            // Explicit cast of the current application, so it throws InvalidCastException if the
            // running application is not a MyApp.
            return ((MyApp)(MSAvalon.Windows.Application.Current));
        }
    }
    
    /// <summary>
    /// Despite its name, it replaces _pc with a fresh context on every call, with the default
    /// mapper for resolving element names in the parsed markup. It has to run before
    /// _InitResource_2_1 and _InitResource_3_1, which parse with _pc.
    /// </summary>
    private void _EnsureParserContext() {
        
        _pc = new MSAvalon.Windows.Serialization.ParserContext();
        
        _pc.Mapper = MSAvalon.Windows.Serialization.Mapper.DefaultMapper;
    }
    
    /// <summary>
    /// Builds the back button style by parsing literal markup into a new Style. The style targets
    /// Button, its visual tree is a single Image with the style ID "img", and four property
    /// triggers set that image's Source to the disabled, normal, hover or pressed back image. Those
    /// image names, once lowercased, match entries four to seven in the resource loader's table.
    /// </summary>
    private MSAvalon.Windows.Style _InitResource_2_1() {
        
        MSAvalon.Windows.Style _parent; 
        _parent = new MSAvalon.Windows.Style();
        
        ((MSAvalon.Windows.Serialization.IParseLiteralContent)(_parent)).Parse(new System.IO.StringReader(@"
            <Button xmlns=""http://schemas.microsoft.com/2003/xaml"" />
            <Style.VisualTree xmlns=""http://schemas.microsoft.com/2003/xaml"">
                <Image def:StyleID=""img"" xmlns:def=""Definition"" />
            </Style.VisualTree>
<!-- Note: this is currently using Images, in the future it should be done using vector shapes, not images -->
            <Style.VisualTriggers xmlns=""http://schemas.microsoft.com/2003/xaml"">
                <PropertyTrigger Property=""IsEnabled"" Value=""false"">
                    <Set PropertyPath=""Image.Source"" Value=""Images/travelbackdisabled.png"" Target=""img"" />
                </PropertyTrigger>
                
                <PropertyTrigger Property=""IsEnabled"" Value=""true"">
                    <Set PropertyPath=""Image.Source"" Value=""Images/travelbacknormal.png"" Target=""img"" />
                </PropertyTrigger>

                <PropertyTrigger Property=""IsMouseOver"" Value=""true"">
                    <Set PropertyPath=""Image.Source"" Value=""Images/travelbackhot.png"" Target=""img"" />
                </PropertyTrigger>
                
                <PropertyTrigger Property=""Pressed"" Value=""true"">
                    <Set PropertyPath=""Image.Source"" Value=""Images/travelbackpressed.png"" Target=""img"" />
                </PropertyTrigger>
            </Style.VisualTriggers>
        "), _pc);
        
        // Returned unsealed; _InitializeThis stores it in the window resources under the key
        // "BackButton".
        return _parent;
    }
    
    /// <summary>
    /// Forward counterpart of _InitResource_2_1: the same single-Image visual tree and the same
    /// four triggers, pointing at the travelfwd images, which match entries eight to eleven of the
    /// loader's table.
    /// </summary>
    private MSAvalon.Windows.Style _InitResource_3_1() {
        
        MSAvalon.Windows.Style _parent; 
        _parent = new MSAvalon.Windows.Style();
        
        ((MSAvalon.Windows.Serialization.IParseLiteralContent)(_parent)).Parse(new System.IO.StringReader(@"
            <Button xmlns=""http://schemas.microsoft.com/2003/xaml"" />
            <Style.VisualTree xmlns=""http://schemas.microsoft.com/2003/xaml"">
                <Image def:StyleID=""img"" xmlns:def=""Definition"" />
            </Style.VisualTree>

            <Style.VisualTriggers xmlns=""http://schemas.microsoft.com/2003/xaml"">
                <PropertyTrigger Property=""IsEnabled"" Value=""false"">
                    <Set PropertyPath=""Image.Source"" Value=""Images/travelfwddisabled.png"" Target=""img"" />
                </PropertyTrigger>
                
                <PropertyTrigger Property=""IsEnabled"" Value=""true"">
                    <Set PropertyPath=""Image.Source"" Value=""Images/travelfwdnormal.png"" Target=""img"" />
                </PropertyTrigger>

                <PropertyTrigger Property=""IsMouseOver"" Value=""true"">
                    <Set PropertyPath=""Image.Source"" Value=""Images/travelfwdhot.png"" Target=""img"" />
                </PropertyTrigger>
                
                <PropertyTrigger Property=""Pressed"" Value=""true"">
                    <Set PropertyPath=""Image.Source"" Value=""Images/travelfwdpressed.png"" Target=""img"" />
                </PropertyTrigger>
            </Style.VisualTriggers>
        "), _pc);
        
        // Stored by _InitializeThis under "ForwardButton", the key that forwardButton's style
        // reference looks up.
        return _parent;
    }
    
    /// <summary>
    /// Builds the "ActiveGradient" brush: eleven opaque gray stops at offsets 0, 0.1 up to 1. Their
    /// channel values are 78, 100, 118, 142, 158, 165, 158, 142, 118, 100, 78, so the band is
    /// darkest at both ends and lightest in the middle. It is static because it reads no instance
    /// state.
    /// </summary>
    private static MSAvalon.Windows.Media.LinearGradientBrush _InitResource_4_1() {
        
        MSAvalon.Windows.Media.LinearGradientBrush _parent; 
        _parent = new MSAvalon.Windows.Media.LinearGradientBrush();
        MSAvalon.Windows.Media.GradientStopCollection _members; 
        _members = new MSAvalon.Windows.Media.GradientStopCollection();
        
        
        MSAvalon.Windows.Media.GradientStop _me; 
        _me = new MSAvalon.Windows.Media.GradientStop();
        
        // Offsets rise in steps of 0.1 from 0 to 1. The stops are added in this order, so the
        // collection stays sorted by offset.
        _me.Offset = ((double)(0d));
        
        // Alpha is 255, so the stop is fully opaque. Equal red, green and blue values of 78 give a
        // neutral dark gray.
        _me.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(78)), ((byte)(78)), ((byte)(78)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me);
        
        
        MSAvalon.Windows.Media.GradientStop _me0; 
        _me0 = new MSAvalon.Windows.Media.GradientStop();
        
        _me0.Offset = ((double)(0.1d));
        
        _me0.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(100)), ((byte)(100)), ((byte)(100)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me0);
        
        
        MSAvalon.Windows.Media.GradientStop _me1; 
        _me1 = new MSAvalon.Windows.Media.GradientStop();
        
        _me1.Offset = ((double)(0.2d));
        
        _me1.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(118)), ((byte)(118)), ((byte)(118)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me1);
        
        
        MSAvalon.Windows.Media.GradientStop _me2; 
        _me2 = new MSAvalon.Windows.Media.GradientStop();
        
        _me2.Offset = ((double)(0.3d));
        
        _me2.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(142)), ((byte)(142)), ((byte)(142)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me2);
        
        
        MSAvalon.Windows.Media.GradientStop _me3; 
        _me3 = new MSAvalon.Windows.Media.GradientStop();
        
        _me3.Offset = ((double)(0.4d));
        
        _me3.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(158)), ((byte)(158)), ((byte)(158)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me3);
        
        
        MSAvalon.Windows.Media.GradientStop _me4; 
        _me4 = new MSAvalon.Windows.Media.GradientStop();
        
        _me4.Offset = ((double)(0.5d));
        
        // The midpoint stop at 0.5 holds the peak value of 165. The stops after it mirror the ones
        // before it in reverse order.
        _me4.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(165)), ((byte)(165)), ((byte)(165)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me4);
        
        
        MSAvalon.Windows.Media.GradientStop _me5; 
        _me5 = new MSAvalon.Windows.Media.GradientStop();
        
        _me5.Offset = ((double)(0.6d));
        
        _me5.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(158)), ((byte)(158)), ((byte)(158)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me5);
        
        
        MSAvalon.Windows.Media.GradientStop _me6; 
        _me6 = new MSAvalon.Windows.Media.GradientStop();
        
        _me6.Offset = ((double)(0.7d));
        
        _me6.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(142)), ((byte)(142)), ((byte)(142)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me6);
        
        
        MSAvalon.Windows.Media.GradientStop _me7; 
        _me7 = new MSAvalon.Windows.Media.GradientStop();
        
        _me7.Offset = ((double)(0.8d));
        
        _me7.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(118)), ((byte)(118)), ((byte)(118)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me7);
        
        
        MSAvalon.Windows.Media.GradientStop _me8; 
        _me8 = new MSAvalon.Windows.Media.GradientStop();
        
        _me8.Offset = ((double)(0.9d));
        
        _me8.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(100)), ((byte)(100)), ((byte)(100)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me8);
        
        
        MSAvalon.Windows.Media.GradientStop _me9; 
        _me9 = new MSAvalon.Windows.Media.GradientStop();
        
        _me9.Offset = ((double)(1d));
        
        _me9.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(78)), ((byte)(78)), ((byte)(78)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me9);
        
        
        // The brush gets the collection only after all eleven stops have been added.
        _parent.GradientStops = _members;
        
        return _parent;
    }
    
    /// <summary>
    /// Builds the "InactiveGradient" brush with the same eleven offsets and the same symmetric
    /// shape, but lighter and slightly bluish, since blue is never lower than green and green never
    /// lower than red. It runs from 156, 161, 162 at the ends to 203, 206, 207 at offset 0.5.
    /// </summary>
    private static MSAvalon.Windows.Media.LinearGradientBrush _InitResource_17_1() {
        
        MSAvalon.Windows.Media.LinearGradientBrush _parent; 
        _parent = new MSAvalon.Windows.Media.LinearGradientBrush();
        MSAvalon.Windows.Media.GradientStopCollection _members; 
        _members = new MSAvalon.Windows.Media.GradientStopCollection();
        
        
        MSAvalon.Windows.Media.GradientStop _me10; 
        _me10 = new MSAvalon.Windows.Media.GradientStop();
        
        _me10.Offset = ((double)(0d));
        
        _me10.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(156)), ((byte)(161)), ((byte)(162)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me10);
        
        
        MSAvalon.Windows.Media.GradientStop _me11; 
        _me11 = new MSAvalon.Windows.Media.GradientStop();
        
        _me11.Offset = ((double)(0.1d));
        
        _me11.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(169)), ((byte)(173)), ((byte)(174)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me11);
        
        
        MSAvalon.Windows.Media.GradientStop _me12; 
        _me12 = new MSAvalon.Windows.Media.GradientStop();
        
        _me12.Offset = ((double)(0.2d));
        
        _me12.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(179)), ((byte)(184)), ((byte)(185)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me12);
        
        
        MSAvalon.Windows.Media.GradientStop _me13; 
        _me13 = new MSAvalon.Windows.Media.GradientStop();
        
        _me13.Offset = ((double)(0.3d));
        
        _me13.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(191)), ((byte)(194)), ((byte)(195)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me13);
        
        
        MSAvalon.Windows.Media.GradientStop _me14; 
        _me14 = new MSAvalon.Windows.Media.GradientStop();
        
        _me14.Offset = ((double)(0.4d));
        
        _me14.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(199)), ((byte)(202)), ((byte)(203)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me14);
        
        
        MSAvalon.Windows.Media.GradientStop _me15; 
        _me15 = new MSAvalon.Windows.Media.GradientStop();
        
        _me15.Offset = ((double)(0.5d));
        
        // Peak of the inactive gradient. Every value here is higher than the active gradient's
        // peak of 165, so the inactive bar reads as lighter and flatter.
        _me15.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(203)), ((byte)(206)), ((byte)(207)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me15);
        
        
        MSAvalon.Windows.Media.GradientStop _me16; 
        _me16 = new MSAvalon.Windows.Media.GradientStop();
        
        _me16.Offset = ((double)(0.6d));
        
        _me16.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(199)), ((byte)(202)), ((byte)(203)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me16);
        
        
        MSAvalon.Windows.Media.GradientStop _me17; 
        _me17 = new MSAvalon.Windows.Media.GradientStop();
        
        _me17.Offset = ((double)(0.7d));
        
        _me17.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(191)), ((byte)(194)), ((byte)(195)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me17);
        
        
        MSAvalon.Windows.Media.GradientStop _me18; 
        _me18 = new MSAvalon.Windows.Media.GradientStop();
        
        _me18.Offset = ((double)(0.8d));
        
        _me18.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(179)), ((byte)(184)), ((byte)(185)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me18);
        
        
        MSAvalon.Windows.Media.GradientStop _me19; 
        _me19 = new MSAvalon.Windows.Media.GradientStop();
        
        _me19.Offset = ((double)(0.9d));
        
        _me19.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(169)), ((byte)(173)), ((byte)(174)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me19);
        
        
        MSAvalon.Windows.Media.GradientStop _me20; 
        _me20 = new MSAvalon.Windows.Media.GradientStop();
        
        _me20.Offset = ((double)(1d));
        
        _me20.Color = MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(156)), ((byte)(161)), ((byte)(162)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_members)).AddChild(_me20);
        
        
        _parent.GradientStops = _members;
        
        return _parent;
    }
    
    /// <summary>
    /// Builds the window's whole element tree. The window and each child are placed in DeferLoad
    /// before their properties are set, and each child's EndDeferLoad comes after it has been added
    /// to its parent, with the window's own EndDeferLoad last. The resources are filled and sealed
    /// before any button takes a style reference to them.
    /// </summary>
    private void _InitializeThis() {
        
        MSAvalon.Windows.Navigation.NavigationWindow _parent;
        _parent = this;
        
        ((MSAvalon.Windows.Serialization.ILoaded)(_parent)).DeferLoad();
        
        // Window title text.
        _parent.Text = "XAMLTreemaps";
        
        _parent.Visible = true;
        
        // Activated and Deactivated are wired before navBar exists, so both handlers must tolerate
        // a null navBar.
        _parent.Activated += new System.EventHandler(OnActivated);
        
        _parent.Deactivated += new System.EventHandler(OnDeactivated);
        
        // OnWindowLoaded applies the gradient matching isWindowActive, covering any activation
        // change that was recorded while navBar was still null.
        _parent.Loaded += new System.EventHandler(OnWindowLoaded);
        
        _parent.SizeChanged += new System.EventHandler(OnWindowSizeChanged);
        
        // New dictionary to hold the two button styles and the two gradients under string keys.
        _parent.Resources = new MSAvalon.Windows.ResourceDictionary();
        
        _EnsureParserContext();
        // The parser context's Parent is set to this dictionary just before each style is parsed.
        // The Hashtable.Add calls that follow throw ArgumentException if a key is added twice.
        _pc.Parent = _parent.Resources;
        
        ((System.Collections.Hashtable)(_parent.Resources)).Add("BackButton", _InitResource_2_1());
        
        // Set again before the forward style is parsed, so that parse also sees the dictionary as
        // its parent.
        _pc.Parent = _parent.Resources;
        
        ((System.Collections.Hashtable)(_parent.Resources)).Add("ForwardButton", _InitResource_3_1());
        
        ((System.Collections.Hashtable)(_parent.Resources)).Add("ActiveGradient", _InitResource_4_1());
        
        ((System.Collections.Hashtable)(_parent.Resources)).Add("InactiveGradient", _InitResource_17_1());
        
        // Sealed once all four entries are in. The keys "BackButton", "ForwardButton",
        // "ActiveGradient" and "InactiveGradient" must match the strings used by
        // SetResourceReference and by the activation and load handlers.
        _parent.Resources.Seal();
        
        
        MSAvalon.Windows.Controls.Canvas _me21; 
        _me21 = new MSAvalon.Windows.Controls.Canvas();
        
        ((MSAvalon.Windows.Serialization.ILoaded)(_me21)).DeferLoad();
        
        // navBar is assigned here. From this point the null checks in the activation handlers
        // pass.
        this.navBar = _me21;
        
        _me21.ID = "navBar";
        
        // Docks the bar at the top of the window. The navigation container added later takes the
        // rest of the space.
        MSAvalon.Windows.Controls.DockPanel.SetDock(_me21, MSAvalon.Windows.Controls.Dock.Top);
        
        // Spans the full window width, at 100 percent, and a fixed 54 pixels in height. Its
        // children are placed at absolute pixel offsets inside it.
        _me21.Width = ((MSAvalon.Windows.Length)(new MSAvalon.Windows.Length(100d, MSAvalon.Windows.UnitType.Percent)));
        
        _me21.Height = ((MSAvalon.Windows.Length)(new MSAvalon.Windows.Length(54d, MSAvalon.Windows.UnitType.Pixel)));
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_parent)).AddChild(_me21);

        
        MSAvalon.Windows.Controls.Button _me22; 
        _me22 = new MSAvalon.Windows.Controls.Button();
        
        ((MSAvalon.Windows.Serialization.ILoaded)(_me22)).DeferLoad();
        
        // The back button sits at the bar's left edge.
        MSAvalon.Windows.Controls.Canvas.SetLeft(_me22, ((MSAvalon.Windows.Length)(new MSAvalon.Windows.Length(0d, MSAvalon.Windows.UnitType.Pixel))));
        
        this.backButton = _me22;
        
        _me22.ID = "backButton";
        
        // Starts disabled because there is no history yet. OnNavigated enables it once the
        // container can go back, and the style's IsEnabled trigger swaps in the matching image.
        _me22.IsEnabled = false;
        
        _me22.Click += new MSAvalon.Windows.Controls.ClickEventHandler(OnBackClicked);
        
        // A resource reference rather than a direct value: the style is looked up by the key
        // "BackButton" in the window resources.
        _me22.SetResourceReference(MSAvalon.Windows.FrameworkElement.StyleProperty, "BackButton");
        

        ((MSAvalon.Windows.Serialization.IAddChild)(_me21)).AddChild(_me22);
        ((MSAvalon.Windows.Serialization.ILoaded)(_me22)).EndDeferLoad();

        
        MSAvalon.Windows.Controls.Button _me23; 
        _me23 = new MSAvalon.Windows.Controls.Button();
        
        ((MSAvalon.Windows.Serialization.ILoaded)(_me23)).DeferLoad();
        
        // Placed 38 pixels from the left, to the right of the back button.
        MSAvalon.Windows.Controls.Canvas.SetLeft(_me23, ((MSAvalon.Windows.Length)(new MSAvalon.Windows.Length(38d, MSAvalon.Windows.UnitType.Pixel))));
        
        this.forwardButton = _me23;
        
        _me23.ID = "forwardButton";
        
        // Disabled until OnNavigated finds forward history in the container.
        _me23.IsEnabled = false;
        
        _me23.Click += new MSAvalon.Windows.Controls.ClickEventHandler(OnForwardClicked);
        
        _me23.SetResourceReference(MSAvalon.Windows.FrameworkElement.StyleProperty, "ForwardButton");
        

        ((MSAvalon.Windows.Serialization.IAddChild)(_me21)).AddChild(_me23);
        ((MSAvalon.Windows.Serialization.ILoaded)(_me23)).EndDeferLoad();

        
        MSAvalon.Windows.Controls.Text _me24; 
        _me24 = new MSAvalon.Windows.Controls.Text();
        
        ((MSAvalon.Windows.Serialization.ILoaded)(_me24)).DeferLoad();
        
        // Main title: 26-pixel bold Arial in opaque white, at left 80 and top 0.
        _me24.FontFamily = "Arial";
        
        _me24.FontSize = ((MSAvalon.Windows.FontSize)(new MSAvalon.Windows.FontSize(26d, MSAvalon.Windows.FontSizeType.Pixel)));
        
        // 700 is cast straight to FontWeight and sets the bold weight for the title.
        _me24.FontWeight = ((MSAvalon.Windows.FontWeight)(700));
        
        MSAvalon.Windows.Controls.Canvas.SetLeft(_me24, ((MSAvalon.Windows.Length)(new MSAvalon.Windows.Length(80d, MSAvalon.Windows.UnitType.Pixel))));
        
        MSAvalon.Windows.Controls.Canvas.SetTop(_me24, ((MSAvalon.Windows.Length)(new MSAvalon.Windows.Length(0d, MSAvalon.Windows.UnitType.Pixel))));
        
        // Alpha and all three channels are 255, giving opaque white that shows against both gray
        // gradients.
        _me24.Foreground = new MSAvalon.Windows.Media.SolidColorBrush(MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(255)), ((byte)(255)), ((byte)(255))));
        

        ((MSAvalon.Windows.Serialization.IAddChild)(_me21)).AddChild(_me24);
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_me24)).AddText("Squarified Treemaps");
        ((MSAvalon.Windows.Serialization.ILoaded)(_me24)).EndDeferLoad();

        
        MSAvalon.Windows.Controls.Text _me25; 
        _me25 = new MSAvalon.Windows.Controls.Text();
        
        ((MSAvalon.Windows.Serialization.ILoaded)(_me25)).DeferLoad();
        
        // Subtitle: 14-pixel bold Arial at left 140 and top 28. It sits just below the 26-pixel
        // title and ends inside the 54-pixel bar, since 28 + 14 = 42.
        _me25.FontFamily = "Arial";
        
        _me25.FontSize = ((MSAvalon.Windows.FontSize)(new MSAvalon.Windows.FontSize(14d, MSAvalon.Windows.FontSizeType.Pixel)));
        
        _me25.FontWeight = ((MSAvalon.Windows.FontWeight)(700));
        
        MSAvalon.Windows.Controls.Canvas.SetLeft(_me25, ((MSAvalon.Windows.Length)(new MSAvalon.Windows.Length(140d, MSAvalon.Windows.UnitType.Pixel))));
        
        MSAvalon.Windows.Controls.Canvas.SetTop(_me25, ((MSAvalon.Windows.Length)(new MSAvalon.Windows.Length(28d, MSAvalon.Windows.UnitType.Pixel))));
        
        _me25.Foreground = new MSAvalon.Windows.Media.SolidColorBrush(MSAvalon.Windows.Media.Color.FromARGB(((byte)(255)), ((byte)(255)), ((byte)(255)), ((byte)(255))));
        

        ((MSAvalon.Windows.Serialization.IAddChild)(_me21)).AddChild(_me25);
        
        ((MSAvalon.Windows.Serialization.IAddChild)(_me25)).AddText("in XAML using Microsoft Longhorn");
        ((MSAvalon.Windows.Serialization.ILoaded)(_me25)).EndDeferLoad();
        ((MSAvalon.Windows.Serialization.ILoaded)(_me21)).EndDeferLoad();

        
        MSAvalon.Windows.Navigation.WindowNavigationContainer _me26; 
        _me26 = new MSAvalon.Windows.Navigation.WindowNavigationContainer();
        
        ((MSAvalon.Windows.Serialization.ILoaded)(_me26)).DeferLoad();
        
        // Navigation container that fills the area under the bar and holds the page history read
        // by OnNavigated.
        this.wNavContainer = _me26;
        
        _me26.ID = "wNavContainer";
        
        // First page shown. Its lowercased name, "pane1.xaml", is entry zero in the loader's
        // table, which creates a new Pane1.
        _me26.SourceUri = new System.Uri("Pane1.xaml", false, true);
        
        // Each navigation in the container re-evaluates whether the back and forward buttons are
        // enabled.
        _me26.Navigated += new MSAvalon.Windows.Navigation.NavigationService.NavigatedEventHandler(OnNavigated);
        

        ((MSAvalon.Windows.Serialization.IAddChild)(_parent)).AddChild(_me26);
        ((MSAvalon.Windows.Serialization.ILoaded)(_me26)).EndDeferLoad();
        ((MSAvalon.Windows.Serialization.ILoaded)(_parent)).EndDeferLoad();
        
    }
    
    /// <summary>
    /// Back button handler. It calls GoBack on the window; the button is enabled only while the
    /// container reports CanGoBack.
    /// </summary>
    void OnBackClicked(object sender, MSAvalon.Windows.Controls.ClickEventArgs e) {
        
        this.GoBack();
        
    }
    
    /// <summary>
    /// Forward button handler. It calls GoForward on the window, and the button is enabled only
    /// while the container reports CanGoForward.
    /// </summary>
    void OnForwardClicked(object sender, MSAvalon.Windows.Controls.ClickEventArgs e) {
        
        this.GoForward();
        
    }
    
    /// <summary>
    /// Runs after each navigation in wNavContainer. It copies the container's CanGoBack and
    /// CanGoForward onto the two buttons, whose styles then show the enabled or disabled image.
    /// </summary>
    void OnNavigated(object sender, MSAvalon.Windows.Navigation.NavigationEventArgs e) {
        
        backButton.IsEnabled = wNavContainer.CanGoBack;
        
        forwardButton.IsEnabled = wNavContainer.CanGoForward;
        
    }
    
    /// <summary>
    /// Records that the window is active and shows the darker active gradient on the bar.
    /// </summary>
    void OnActivated(object sender, System.EventArgs e) {
        
        isWindowActive = true;
        
        // navBar is null if Activated fires before _InitializeThis assigns it. The flag is still
        // recorded, so OnWindowLoaded can apply the gradient later.
        if ((navBar != null)) {
            // The lookup uses "as", so a missing key or a value of another type gives a null
            // Background instead of an exception.
            navBar.Background = (this.Resources["ActiveGradient"] as MSAvalon.Windows.Media.LinearGradientBrush);
        }
        
    }
    
    /// <summary>
    /// Records that the window is inactive and shows the lighter inactive gradient, with the same
    /// null guard as OnActivated.
    /// </summary>
    void OnDeactivated(object sender, System.EventArgs e) {
        
        isWindowActive = false;
        
        if ((navBar != null)) {
            navBar.Background = (this.Resources["InactiveGradient"] as MSAvalon.Windows.Media.LinearGradientBrush);
        }
        
    }
    
    void OnWindowSizeChanged(object sender, System.EventArgs e) {
        
    }
    
    /// <summary>
    /// Applies the gradient that matches the last recorded activation state. It has no null check
    /// and relies on _InitializeThis having assigned navBar before Loaded is raised.
    /// </summary>
    void OnWindowLoaded(object sender, System.EventArgs e) {
        
        if (isWindowActive) {
            navBar.Background = (this.Resources["ActiveGradient"] as MSAvalon.Windows.Media.LinearGradientBrush);
        }
        else {
            navBar.Background = (this.Resources["InactiveGradient"] as MSAvalon.Windows.Media.LinearGradientBrush);
        }
        
    }
}
}

namespace Generated {
    using MSAvalon.Windows;
    
    /// <summary>
    /// Serves resources by name for the platform's resource loader service, which MyApp registers
    /// this class with. Page names produce new objects, and file names produce streams read from
    /// embedded resources.
    /// </summary>
    public sealed class ResourceLoader : MSAvalon.Windows.Resources.IResourceLoader {
        /// <summary>
        /// Created on the first GetStreamResource call and reused afterwards, so only the baseName
        /// of that first call is ever used.
        /// </summary>
        static MSAvalon.Windows.Resources.TrustedResourceManager _resourceManager;
        /// <summary>
        /// Reads resId from the resource manager and wraps the bytes in a new MemoryStream. The
        /// result is cast to byte[], which throws InvalidCastException for any other type. A
        /// missing resource gives null, and MemoryStream then throws ArgumentNullException.
        /// </summary>
        internal static System.IO.MemoryStream GetStreamResource(string baseName, string resId) {
            if ((_resourceManager == null)) {
                System.Reflection.Assembly _asm = System.Reflection.Assembly.GetExecutingAssembly();
                _resourceManager = new MSAvalon.Windows.Resources.TrustedResourceManager(baseName, _asm);
            }
            byte[] Content = ((byte[])(_resourceManager.GetObject(resId)));
            System.IO.MemoryStream Stream = new System.IO.MemoryStream(Content);
            return Stream;
        }
        /// <summary>
        /// Looks the name up in a case-insensitive way by lowercasing it with the invariant
        /// culture. For example, "Images/TravelBackHot.png" becomes "images/travelbackhot.png",
        /// which maps to 5 and returns a png stream. A null name or one not in the table returns
        /// null.
        /// </summary>
        object MSAvalon.Windows.Resources.IResourceLoader.LoadResource(string resId) {
            // The name table is built on the first call and kept in StateHolder, so every loader
            // instance shares it.
            if ((StateHolder.SharedTable == null)) {
                // Initial capacity 30 and load factor 0.5 for fourteen entries. Keys must be
                // lowercase, because lookups lowercase the requested name.
                System.Collections.Hashtable h = new System.Collections.Hashtable(30, 0.5F);
                h.Add("pane1.xaml", 0);
                h.Add("window1.xaml", 1);
                h.Add("app.ico", 2);
                h.Add("images/down.gif", 3);
                h.Add("images/travelbackdisabled.png", 4);
                h.Add("images/travelbackhot.png", 5);
                h.Add("images/travelbacknormal.png", 6);
                h.Add("images/travelbackpressed.png", 7);
                h.Add("images/travelfwddisabled.png", 8);
                h.Add("images/travelfwdhot.png", 9);
                h.Add("images/travelfwdnormal.png", 10);
                h.Add("images/travelfwdpressed.png", 11);
                h.Add("images/up.gif", 12);
                h.Add("yahoodata.xml", 13);
                // Published only after all fourteen entries are added.
                StateHolder.SharedTable = h;
            }
            if ((resId == null)) {
                return null;
            }
            // The table stores boxed ints, so a missing key yields null rather than an exception.
            object index = StateHolder.SharedTable[resId.ToLower(System.Globalization.CultureInfo.InvariantCulture)];
            if ((index == null)) {
                return null;
            }
            switch (((System.Int32)(index))) {
                case 0:
                    // Page entries construct a new object on every request instead of reading a
                    // stream.
                    return new XAMLTreemaps.Pane1();
                case 1:
                    // "window1.xaml" is the application's StartupUri, so starting up creates a
                    // Window1 here.
                    return new XAMLTreemaps.Window1();
                case 2:
                    {
                        // The stream is looked up with resId as passed in, not with the lowercased
                        // key used for the table.
                        System.IO.MemoryStream ms = GetStreamResource("XAMLTreemaps.g", resId);
                        MSAvalon.Windows.Resources.StreamResourceInfo info = new MSAvalon.Windows.Resources.StreamResourceInfo();
                        info.Stream = ms;
                        // Each stream case pairs the data with a content type taken from the file
                        // extension: ico, gif or png.
                        info.ContentType = "image/ico";
                        return info;
                    }
                case 3:
                    {
                        System.IO.MemoryStream ms = GetStreamResource("XAMLTreemaps.g", resId);
                        MSAvalon.Windows.Resources.StreamResourceInfo info = new MSAvalon.Windows.Resources.StreamResourceInfo();
                        info.Stream = ms;
                        info.ContentType = "image/gif";
                        return info;
                    }
                case 4:
                    {
                        System.IO.MemoryStream ms = GetStreamResource("XAMLTreemaps.g", resId);
                        MSAvalon.Windows.Resources.StreamResourceInfo info = new MSAvalon.Windows.Resources.StreamResourceInfo();
                        info.Stream = ms;
                        info.ContentType = "image/png";
                        return info;
                    }
                case 5:
                    {
                        System.IO.MemoryStream ms = GetStreamResource("XAMLTreemaps.g", resId);
                        MSAvalon.Windows.Resources.StreamResourceInfo info = new MSAvalon.Windows.Resources.StreamResourceInfo();
                        info.Stream = ms;
                        info.ContentType = "image/png";
                        return info;
                    }
                case 6:
                    {
                        System.IO.MemoryStream ms = GetStreamResource("XAMLTreemaps.g", resId);
                        MSAvalon.Windows.Resources.StreamResourceInfo info = new MSAvalon.Windows.Resources.StreamResourceInfo();
                        info.Stream = ms;
                        info.ContentType = "image/png";
                        return info;
                    }
                case 7:
                    {
                        System.IO.MemoryStream ms = GetStreamResource("XAMLTreemaps.g", resId);
                        MSAvalon.Windows.Resources.StreamResourceInfo info = new MSAvalon.Windows.Resources.StreamResourceInfo();
                        info.Stream = ms;
                        info.ContentType = "image/png";
                        return info;
                    }
                case 8:
                    {
                        System.IO.MemoryStream ms = GetStreamResource("XAMLTreemaps.g", resId);
                        MSAvalon.Windows.Resources.StreamResourceInfo info = new MSAvalon.Windows.Resources.StreamResourceInfo();
                        info.Stream = ms;
                        info.ContentType = "image/png";
                        return info;
                    }
                case 9:
                    {
                        System.IO.MemoryStream ms = GetStreamResource("XAMLTreemaps.g", resId);
                        MSAvalon.Windows.Resources.StreamResourceInfo info = new MSAvalon.Windows.Resources.StreamResourceInfo();
                        info.Stream = ms;
                        info.ContentType = "image/png";
                        return info;
                    }
                case 10:
                    {
                        System.IO.MemoryStream ms = GetStreamResource("XAMLTreemaps.g", resId);
                        MSAvalon.Windows.Resources.StreamResourceInfo info = new MSAvalon.Windows.Resources.StreamResourceInfo();
                        info.Stream = ms;
                        info.ContentType = "image/png";
                        return info;
                    }
                case 11:
                    {
                        System.IO.MemoryStream ms = GetStreamResource("XAMLTreemaps.g", resId);
                        MSAvalon.Windows.Resources.StreamResourceInfo info = new MSAvalon.Windows.Resources.StreamResourceInfo();
                        info.Stream = ms;
                        info.ContentType = "image/png";
                        return info;
                    }
                case 12:
                    {
                        System.IO.MemoryStream ms = GetStreamResource("XAMLTreemaps.g", resId);
                        MSAvalon.Windows.Resources.StreamResourceInfo info = new MSAvalon.Windows.Resources.StreamResourceInfo();
                        info.Stream = ms;
                        info.ContentType = "image/gif";
                        return info;
                    }
                case 13:
                    {
                        System.IO.MemoryStream ms = GetStreamResource("XAMLTreemaps.g", resId);
                        MSAvalon.Windows.Resources.StreamResourceInfo info = new MSAvalon.Windows.Resources.StreamResourceInfo();
                        info.Stream = ms;
                        // The one XML data entry is tagged with the content type "unknown".
                        info.ContentType = "unknown";
                        return info;
                    }
            }
            // Reached only for an index outside 0 to 13, and the table built above holds none.
            return null;
        }
    }
    
    /// <summary>
    /// Static holder for the loader's name table. It is null until the first LoadResource call
    /// fills it.
    /// </summary>
    internal sealed class StateHolder {
        internal static System.Collections.Hashtable SharedTable;
    }
}

namespace XAMLTreemaps {
/// <summary>
/// Application object. It registers the resource loader and names Window1.xaml as the startup
/// window.
/// </summary>
public class MyApp : MSAvalon.Windows.Navigation.NavigationApplication
{
    public MyApp() {
        
         _InitializeThis();
        
    }
    
    
    /// <summary>
    /// The loader is registered before StartupUri is set, so the name "Window1.xaml" can be turned
    /// into a Window1 through the loader's table.
    /// </summary>
    private void _InitializeThis() {
        
        MSAvalon.Windows.Resources.ResourceLoaderService _loaderService; 
        _loaderService = ((MSAvalon.Windows.Resources.ResourceLoaderService)(this.GetService(typeof(MSAvalon.Windows.Resources.ResourceLoaderService))));
        _loaderService.RegisterResourceLoader(new Generated.ResourceLoader());
        
        MSAvalon.Windows.Navigation.NavigationApplication _parent; 
        _parent = this;
        
        // Resolved through the loader: "window1.xaml" maps to index 1, which constructs Window1.
        _parent.StartupUri = new System.Uri("Window1.xaml", false, true);
        
        // The application-level dictionary is left empty and sealed. All styles and brushes live
        // in Window1's own resources.
        _parent.Resources = new MSAvalon.Windows.ResourceDictionary();
        
        _parent.Resources.Seal();

    }
}
}

namespace BootStrapper
{
    /// <summary>
    /// Process entry point. It creates the application and runs it on a single-threaded apartment
    /// thread.
    /// </summary>
    public class EntryPoint 
    {
        /// <summary>
        /// STAThread marks Main for a single-threaded apartment, and the body also sets the
        /// apartment state directly before the application is created.
        /// </summary>
        [System.STAThread()]
        public static int Main(string[] args)
        {
            System.Threading.Thread.CurrentThread.ApartmentState = System.Threading.ApartmentState.STA;
            
            // Run's return value becomes the process exit code.
            return new XAMLTreemaps.MyApp().Run(args);
        }
    }
}
