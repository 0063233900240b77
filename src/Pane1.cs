/*
 * Builds a treemap view in code: a left strip with a Load Data button, a header and footer for
 * summary text, and a main canvas where one bordered label is drawn per data row. The button sets
 * the XPath to the children of the root element if none is set yet, then calls BuildIt. BuildIt
 * runs LoadData, which reads an XML file, fills the header and footer text and returns a DataSet
 * of id, name, size and change. That DataSet goes to Treemap.Treemap for layout, and BuildIt draws
 * the rows it returns. The fields currXPath and ds carry state between calls: DrillDown changes
 * currXPath and rebuilds, and MoveInfo looks up hovered labels in ds to fill a popup that the
 * canvas's enter and leave handlers show and hide through its opacity.
 */
using System;
using System.Data;
using MSAvalon.Windows;
using MSAvalon.Windows.Controls;
using MSAvalon.Windows.Data;
using MSAvalon.Windows.Input;
using MSAvalon.Windows.Shapes;
using System.Xml.XPath;
using MSAvalon.Windows.Media;
using MSAvalon.Windows.Documents;

namespace XAMLTreemaps
{
	/// <summary>
	/// A FlowPanel whose whole element tree is created in _InitializeThis; the protected internal
	/// fields keep the elements that later code rewrites or repositions.
	/// </summary>
	public class Pane1 : FlowPanel {
		/// <summary>
		/// Header and footer text panels; LoadData overwrites their text on every load.
		/// </summary>
		protected internal TextPanel textOverview;
		protected internal TextPanel textShowing;
		protected internal TextPanel textHighest;
		protected internal TextPanel textLowest;
		protected internal TextPanel textUpdated;
		/// <summary>
		/// Holds the drawn treemap borders plus the popup oInfoCanvas, which BuildIt keeps as the
		/// last child.
		/// </summary>
		protected internal Canvas oMainCanvas;
		/// <summary>
		/// Hover popup; it is hidden by setting Opacity to 0 rather than by removing it, and
		/// MoveInfo moves it to the pointer.
		/// </summary>
		protected internal Canvas oInfoCanvas;
		protected internal Rectangle oInfoRect;
		protected internal TextPanel oInfoName;
		protected internal TextPanel oInfoSize;
		protected internal TextPanel oInfoChange;
		/// <summary>
		/// DataSet returned by the treemap after layout; BuildIt replaces it and MoveInfo searches
		/// its first table by id.
		/// </summary>
		private DataSet ds;
		/// <summary>
		/// XPath selecting the nodes of the level shown; null until the first button click, which
		/// sets it to the children of the root element.
		/// </summary>
		private string currXPath;
		/// <summary>
		/// Both constructors build the same element tree; this one passes the UI context on to the
		/// base panel.
		/// </summary>
		public Pane1(MSAvalon.Threading.UIContext context): base(context) {
			_InitializeThis();
		}
		public Pane1() 
		{
			_InitializeThis();
		}

		/// <summary>
		/// Current application cast to MyApp; the cast throws InvalidCastException if the running
		/// application is of another type.
		/// </summary>
		private MyApp Application 
		{
			get 
			{
				return (MyApp) MSAvalon.Windows.Application.Current;
			}
		}
		/// <summary>
		/// Builds the element tree by hand. Each element is bracketed by DeferLoad and
		/// EndDeferLoad, and each child's EndDeferLoad comes before its parent's, with this pane
		/// ending last, after every element has been configured and attached.
		/// </summary>
		private void _InitializeThis() {
			((MSAvalon.Windows.Serialization.ILoaded)this).DeferLoad();
			Loaded += new EventHandler(PaneLoaded);
			// Outer DockPanel filling the pane: a 100 px strip docks left and the rest fills.
			DockPanel pane6 = new DockPanel();
			((MSAvalon.Windows.Serialization.ILoaded)pane6).DeferLoad();
			pane6.Width = new MSAvalon.Windows.Length(100, MSAvalon.Windows.UnitType.Percent);
			pane6.Height = new MSAvalon.Windows.Length(100, MSAvalon.Windows.UnitType.Percent);
			((MSAvalon.Windows.Serialization.IAddChild)this).AddChild(pane6);
			Canvas pane7 = new Canvas();
			((MSAvalon.Windows.Serialization.ILoaded)pane7).DeferLoad();
			DockPanel.SetDock(pane7, Dock.Left);
			// The Brush type converter parses this gradient string into a brush.
			pane7.Background = (Brush)System.ComponentModel.TypeDescriptor.GetConverter(typeof(MSAvalon.Windows.Media.Brush)).ConvertFromInvariantString("VerticalGradient #999999 #eeeeee");
			pane7.Width = new MSAvalon.Windows.Length(100, MSAvalon.Windows.UnitType.Pixel);
			((MSAvalon.Windows.Serialization.IAddChild)pane6).AddChild(pane7);
			Rectangle rectangle1 = new Rectangle();
			((MSAvalon.Windows.Serialization.ILoaded)rectangle1).DeferLoad();
			rectangle1.Width = new MSAvalon.Windows.Length(100, MSAvalon.Windows.UnitType.Percent);
			rectangle1.Height = new MSAvalon.Windows.Length(100, MSAvalon.Windows.UnitType.Percent);
			((MSAvalon.Windows.Serialization.IAddChild)pane7).AddChild(rectangle1);
			((MSAvalon.Windows.Serialization.ILoaded)rectangle1).EndDeferLoad();
			Button button1 = new Button();
			((MSAvalon.Windows.Serialization.ILoaded)button1).DeferLoad();
			// The button does no loading itself; onButtonClick sets a default path and rebuilds.
			button1.Click += new ClickEventHandler(onButtonClick);
			Canvas.SetLeft(button1, new MSAvalon.Windows.Length(10, MSAvalon.Windows.UnitType.Pixel));
			Canvas.SetTop(button1, new MSAvalon.Windows.Length(10, MSAvalon.Windows.UnitType.Pixel));
			((MSAvalon.Windows.Serialization.IAddChild)pane7).AddChild(button1);
			((MSAvalon.Windows.Serialization.IAddChild)button1).AddText("Load Data");
			((MSAvalon.Windows.Serialization.ILoaded)button1).EndDeferLoad();
			((MSAvalon.Windows.Serialization.ILoaded)pane7).EndDeferLoad();
			// Fill area: a white canvas holding a second DockPanel with a 38 px header on top, a
			// 46 px footer at the bottom and the main canvas filling what remains.
			Canvas pane8 = new Canvas();
			((MSAvalon.Windows.Serialization.ILoaded)pane8).DeferLoad();
			DockPanel.SetDock(pane8, Dock.Fill);
			pane8.Background = new MSAvalon.Windows.Media.SolidColorBrush(MSAvalon.Windows.Media.Color.FromARGB(255,255,255,255));
			((MSAvalon.Windows.Serialization.IAddChild)pane6).AddChild(pane8);
			DockPanel pane9 = new DockPanel();
			((MSAvalon.Windows.Serialization.ILoaded)pane9).DeferLoad();
			pane9.Width = new MSAvalon.Windows.Length(100, MSAvalon.Windows.UnitType.Percent);
			pane9.Height = new MSAvalon.Windows.Length(100, MSAvalon.Windows.UnitType.Percent);
			((MSAvalon.Windows.Serialization.IAddChild)pane8).AddChild(pane9);
			Canvas pane10 = new Canvas();
			((MSAvalon.Windows.Serialization.ILoaded)pane10).DeferLoad();
			DockPanel.SetDock(pane10, Dock.Top);
			pane10.Height = new MSAvalon.Windows.Length(38, MSAvalon.Windows.UnitType.Pixel);
			pane10.Background = (Brush)System.ComponentModel.TypeDescriptor.GetConverter(typeof(MSAvalon.Windows.Media.Brush)).ConvertFromInvariantString("HorizontalGradient #999999 #eeeeee");
			((MSAvalon.Windows.Serialization.IAddChild)pane9).AddChild(pane10);
			TextPanel pane11 = new TextPanel();
			((MSAvalon.Windows.Serialization.ILoaded)pane11).DeferLoad();
			textOverview = pane11;
			pane11.ID = "textOverview";
			pane11.FontSize = new MSAvalon.Windows.FontSize(12, MSAvalon.Windows.FontSizeType.Pixel);
			Canvas.SetLeft(pane11, new MSAvalon.Windows.Length(4, MSAvalon.Windows.UnitType.Pixel));
			Canvas.SetTop(pane11, new MSAvalon.Windows.Length(4, MSAvalon.Windows.UnitType.Pixel));
			((MSAvalon.Windows.Serialization.IAddChild)pane10).AddChild(pane11);
			((MSAvalon.Windows.Serialization.ILoaded)pane11).EndDeferLoad();
			TextPanel pane12 = new TextPanel();
			((MSAvalon.Windows.Serialization.ILoaded)pane12).DeferLoad();
			textShowing = pane12;
			pane12.ID = "textShowing";
			pane12.FontWeight = MSAvalon.Windows.FontWeights.Bold;
			pane12.FontSize = new MSAvalon.Windows.FontSize(14, MSAvalon.Windows.FontSizeType.Pixel);
			Canvas.SetLeft(pane12, new MSAvalon.Windows.Length(4, MSAvalon.Windows.UnitType.Pixel));
			Canvas.SetTop(pane12, new MSAvalon.Windows.Length(16, MSAvalon.Windows.UnitType.Pixel));
			((MSAvalon.Windows.Serialization.IAddChild)pane10).AddChild(pane12);
			((MSAvalon.Windows.Serialization.ILoaded)pane12).EndDeferLoad();
			// Legend of 60 by 18 px pinned 5 px from the header's right edge, filled with a
			// gradient from red at 0.2 through black at 0.5 to green at 0.8.
			Canvas pane13 = new Canvas();
			((MSAvalon.Windows.Serialization.ILoaded)pane13).DeferLoad();
			Canvas.SetRight(pane13, new MSAvalon.Windows.Length(5, MSAvalon.Windows.UnitType.Pixel));
			Canvas.SetTop(pane13, new MSAvalon.Windows.Length(10, MSAvalon.Windows.UnitType.Pixel));
			pane13.Height = new MSAvalon.Windows.Length(18, MSAvalon.Windows.UnitType.Pixel);
			pane13.Width = new MSAvalon.Windows.Length(60, MSAvalon.Windows.UnitType.Pixel);
			((MSAvalon.Windows.Serialization.IAddChild)pane10).AddChild(pane13);
			MSAvalon.Windows.Media.LinearGradientBrush brush1 = new MSAvalon.Windows.Media.LinearGradientBrush();
			MSAvalon.Windows.Media.GradientStopCollection collection2 = new MSAvalon.Windows.Media.GradientStopCollection();
			MSAvalon.Windows.Media.GradientStop stop3 = new MSAvalon.Windows.Media.GradientStop();
			stop3.Color = MSAvalon.Windows.Media.Color.FromARGB(255,255,0,0);
			stop3.Offset = 0.2;
			((MSAvalon.Windows.Serialization.IAddChild)collection2).AddChild(stop3);
			MSAvalon.Windows.Media.GradientStop stop4 = new MSAvalon.Windows.Media.GradientStop();
			stop4.Color = MSAvalon.Windows.Media.Color.FromARGB(255,0,0,0);
			stop4.Offset = 0.5;
			((MSAvalon.Windows.Serialization.IAddChild)collection2).AddChild(stop4);
			MSAvalon.Windows.Media.GradientStop stop5 = new MSAvalon.Windows.Media.GradientStop();
			stop5.Color = MSAvalon.Windows.Media.Color.FromARGB(255,0,128,0);
			stop5.Offset = 0.8;
			((MSAvalon.Windows.Serialization.IAddChild)collection2).AddChild(stop5);
			brush1.GradientStops = collection2;
			pane13.Background = brush1;
			((MSAvalon.Windows.Serialization.ILoaded)pane13).EndDeferLoad();
			((MSAvalon.Windows.Serialization.ILoaded)pane10).EndDeferLoad();
			Canvas pane14 = new Canvas();
			((MSAvalon.Windows.Serialization.ILoaded)pane14).DeferLoad();
			DockPanel.SetDock(pane14, Dock.Bottom);
			pane14.Height = new MSAvalon.Windows.Length(46, MSAvalon.Windows.UnitType.Pixel);
			pane14.Background = (Brush)System.ComponentModel.TypeDescriptor.GetConverter(typeof(MSAvalon.Windows.Media.Brush)).ConvertFromInvariantString("HorizontalGradient #eeeeee #999999");
			((MSAvalon.Windows.Serialization.IAddChild)pane9).AddChild(pane14);
			// Footer: an up image beside textHighest and a down image beside textLowest, with
			// textUpdated and a link anchored to the right edge.
			Image image1 = new Image();
			((MSAvalon.Windows.Serialization.ILoaded)image1).DeferLoad();
			image1.Source = (MSAvalon.Windows.Media.ImageData)System.ComponentModel.TypeDescriptor.GetConverter(typeof(MSAvalon.Windows.Media.ImageData)).ConvertFromInvariantString("Images/up.gif");
			image1.Width = new MSAvalon.Windows.Length(18, MSAvalon.Windows.UnitType.Pixel);
			image1.Height = new MSAvalon.Windows.Length(18, MSAvalon.Windows.UnitType.Pixel);
			Canvas.SetLeft(image1, new MSAvalon.Windows.Length(4, MSAvalon.Windows.UnitType.Pixel));
			Canvas.SetTop(image1, new MSAvalon.Windows.Length(4, MSAvalon.Windows.UnitType.Pixel));
			((MSAvalon.Windows.Serialization.IAddChild)pane14).AddChild(image1);
			((MSAvalon.Windows.Serialization.ILoaded)image1).EndDeferLoad();
			TextPanel pane15 = new TextPanel();
			((MSAvalon.Windows.Serialization.ILoaded)pane15).DeferLoad();
			textHighest = pane15;
			pane15.ID = "textHighest";
			pane15.FontSize = new MSAvalon.Windows.FontSize(10, MSAvalon.Windows.FontSizeType.Pixel);
			Canvas.SetLeft(pane15, new MSAvalon.Windows.Length(24, MSAvalon.Windows.UnitType.Pixel));
			Canvas.SetTop(pane15, new MSAvalon.Windows.Length(8, MSAvalon.Windows.UnitType.Pixel));
			((MSAvalon.Windows.Serialization.IAddChild)pane14).AddChild(pane15);
			((MSAvalon.Windows.Serialization.ILoaded)pane15).EndDeferLoad();
			Image image2 = new Image();
			((MSAvalon.Windows.Serialization.ILoaded)image2).DeferLoad();
			image2.Source = (MSAvalon.Windows.Media.ImageData)System.ComponentModel.TypeDescriptor.GetConverter(typeof(MSAvalon.Windows.Media.ImageData)).ConvertFromInvariantString("Images/down.gif");
			image2.Width = new MSAvalon.Windows.Length(18, MSAvalon.Windows.UnitType.Pixel);
			image2.Height = new MSAvalon.Windows.Length(18, MSAvalon.Windows.UnitType.Pixel);
			Canvas.SetLeft(image2, new MSAvalon.Windows.Length(4, MSAvalon.Windows.UnitType.Pixel));
			Canvas.SetTop(image2, new MSAvalon.Windows.Length(24, MSAvalon.Windows.UnitType.Pixel));
			((MSAvalon.Windows.Serialization.IAddChild)pane14).AddChild(image2);
			((MSAvalon.Windows.Serialization.ILoaded)image2).EndDeferLoad();
			TextPanel pane16 = new TextPanel();
			((MSAvalon.Windows.Serialization.ILoaded)pane16).DeferLoad();
			textLowest = pane16;
			pane16.ID = "textLowest";
			pane16.FontSize = new MSAvalon.Windows.FontSize(10, MSAvalon.Windows.FontSizeType.Pixel);
			Canvas.SetLeft(pane16, new MSAvalon.Windows.Length(24, MSAvalon.Windows.UnitType.Pixel));
			Canvas.SetTop(pane16, new MSAvalon.Windows.Length(28, MSAvalon.Windows.UnitType.Pixel));
			((MSAvalon.Windows.Serialization.IAddChild)pane14).AddChild(pane16);
			((MSAvalon.Windows.Serialization.ILoaded)pane16).EndDeferLoad();
			TextPanel pane17 = new TextPanel();
			((MSAvalon.Windows.Serialization.ILoaded)pane17).DeferLoad();
			textUpdated = pane17;
			pane17.ID = "textUpdated";
			pane17.Width = new MSAvalon.Windows.Length(140, MSAvalon.Windows.UnitType.Pixel);
			Canvas.SetRight(pane17, new MSAvalon.Windows.Length(4, MSAvalon.Windows.UnitType.Pixel));
			pane17.FontSize = new MSAvalon.Windows.FontSize(10, MSAvalon.Windows.FontSizeType.Pixel);
			Canvas.SetBottom(pane17, new MSAvalon.Windows.Length(26, MSAvalon.Windows.UnitType.Pixel));
			((MSAvalon.Windows.Serialization.IAddChild)pane14).AddChild(pane17);
			((MSAvalon.Windows.Serialization.ILoaded)pane17).EndDeferLoad();
			// Hyperlink whose visible text is its own address.
			HyperLink link1 = new HyperLink();
			((MSAvalon.Windows.Serialization.ILoaded)link1).DeferLoad();
			Canvas.SetRight(link1, new MSAvalon.Windows.Length(4, MSAvalon.Windows.UnitType.Pixel));
			Canvas.SetBottom(link1, new MSAvalon.Windows.Length(10, MSAvalon.Windows.UnitType.Pixel));
			link1.Width = new MSAvalon.Windows.Length(176, MSAvalon.Windows.UnitType.Pixel);
			link1.NavigateUri = new Uri("http://www.treemap-demo.example/", false, true);
			((MSAvalon.Windows.Serialization.IAddChild)pane14).AddChild(link1);
			((MSAvalon.Windows.Serialization.IAddChild)link1).AddText("http://www.treemap-demo.example/");
			((MSAvalon.Windows.Serialization.ILoaded)link1).EndDeferLoad();
			((MSAvalon.Windows.Serialization.ILoaded)pane14).EndDeferLoad();
			// Main drawing canvas with a 10 px margin on each side; its mouse enter, move and
			// leave handlers drive the popup.
			Canvas pane18 = new Canvas();
			((MSAvalon.Windows.Serialization.ILoaded)pane18).DeferLoad();
			oMainCanvas = pane18;
			pane18.ID = "oMainCanvas";
			DockPanel.SetDock(pane18, Dock.Fill);
			pane18.Margin = new MSAvalon.Windows.Thickness(new MSAvalon.Windows.Length(10, MSAvalon.Windows.UnitType.Pixel), new MSAvalon.Windows.Length(10, MSAvalon.Windows.UnitType.Pixel), new MSAvalon.Windows.Length(10, MSAvalon.Windows.UnitType.Pixel), new MSAvalon.Windows.Length(10, MSAvalon.Windows.UnitType.Pixel));
			pane18.MouseMove += new MouseEventHandler(MoveInfo);
			pane18.MouseLeave += new MouseEventHandler(HideInfo);
			pane18.MouseEnter += new MouseEventHandler(ShowInfo);
			((MSAvalon.Windows.Serialization.IAddChild)pane9).AddChild(pane18);
			// Popup of 160 by 58 px added as the first child of the main canvas, starting
			// invisible at Opacity 0; BuildIt later moves it to the end of the children.
			Canvas pane19 = new Canvas();
			((MSAvalon.Windows.Serialization.ILoaded)pane19).DeferLoad();
			oInfoCanvas = pane19;
			pane19.ID = "oInfoCanvas";
			pane19.Width = new MSAvalon.Windows.Length(160, MSAvalon.Windows.UnitType.Pixel);
			pane19.Height = new MSAvalon.Windows.Length(58, MSAvalon.Windows.UnitType.Pixel);
			pane19.Opacity = 0;
			((MSAvalon.Windows.Serialization.IAddChild)pane18).AddChild(pane19);
			// Rounded 4 px rectangle filling the popup as its background; the name, size and
			// change panels follow at tops of 6, 24 and 36 px.
			Rectangle rectangle2 = new Rectangle();
			((MSAvalon.Windows.Serialization.ILoaded)rectangle2).DeferLoad();
			oInfoRect = rectangle2;
			rectangle2.ID = "oInfoRect";
			rectangle2.RadiusX = new MSAvalon.Windows.Length(4, MSAvalon.Windows.UnitType.Pixel);
			rectangle2.RadiusY = new MSAvalon.Windows.Length(4, MSAvalon.Windows.UnitType.Pixel);
			rectangle2.Height = new MSAvalon.Windows.Length(100, MSAvalon.Windows.UnitType.Percent);
			rectangle2.Width = new MSAvalon.Windows.Length(100, MSAvalon.Windows.UnitType.Percent);
			rectangle2.Stroke = new MSAvalon.Windows.Media.SolidColorBrush(MSAvalon.Windows.Media.Color.FromARGB(255,25,120,177));
			rectangle2.StrokeThickness = new MSAvalon.Windows.Length(2, MSAvalon.Windows.UnitType.Pixel);
			rectangle2.Fill = (Brush)System.ComponentModel.TypeDescriptor.GetConverter(typeof(MSAvalon.Windows.Media.Brush)).ConvertFromInvariantString("VerticalGradient #FFC6EBFF #DDFFFFFF");
			((MSAvalon.Windows.Serialization.IAddChild)pane19).AddChild(rectangle2);
			((MSAvalon.Windows.Serialization.ILoaded)rectangle2).EndDeferLoad();
			TextPanel pane20 = new TextPanel();
			((MSAvalon.Windows.Serialization.ILoaded)pane20).DeferLoad();
			Canvas.SetLeft(pane20, new MSAvalon.Windows.Length(10, MSAvalon.Windows.UnitType.Pixel));
			Canvas.SetTop(pane20, new MSAvalon.Windows.Length(6, MSAvalon.Windows.UnitType.Pixel));
			pane20.FontSize = new MSAvalon.Windows.FontSize(10, MSAvalon.Windows.FontSizeType.Pixel);
			pane20.FontWeight = MSAvalon.Windows.FontWeights.Bold;
			oInfoName = pane20;
			pane20.ID = "oInfoName";
			((MSAvalon.Windows.Serialization.IAddChild)pane19).AddChild(pane20);
			((MSAvalon.Windows.Serialization.ILoaded)pane20).EndDeferLoad();
			TextPanel pane21 = new TextPanel();
			((MSAvalon.Windows.Serialization.ILoaded)pane21).DeferLoad();
			Canvas.SetLeft(pane21, new MSAvalon.Windows.Length(10, MSAvalon.Windows.UnitType.Pixel));
			Canvas.SetTop(pane21, new MSAvalon.Windows.Length(24, MSAvalon.Windows.UnitType.Pixel));
			pane21.FontSize = new MSAvalon.Windows.FontSize(10, MSAvalon.Windows.FontSizeType.Pixel);
			oInfoSize = pane21;
			pane21.ID = "oInfoSize";
			((MSAvalon.Windows.Serialization.IAddChild)pane19).AddChild(pane21);
			((MSAvalon.Windows.Serialization.ILoaded)pane21).EndDeferLoad();
			TextPanel pane22 = new TextPanel();
			((MSAvalon.Windows.Serialization.ILoaded)pane22).DeferLoad();
			Canvas.SetLeft(pane22, new MSAvalon.Windows.Length(10, MSAvalon.Windows.UnitType.Pixel));
			Canvas.SetTop(pane22, new MSAvalon.Windows.Length(36, MSAvalon.Windows.UnitType.Pixel));
			pane22.FontSize = new MSAvalon.Windows.FontSize(10, MSAvalon.Windows.FontSizeType.Pixel);
			oInfoChange = pane22;
			pane22.ID = "oInfoChange";
			((MSAvalon.Windows.Serialization.IAddChild)pane19).AddChild(pane22);
			((MSAvalon.Windows.Serialization.ILoaded)pane22).EndDeferLoad();
			((MSAvalon.Windows.Serialization.ILoaded)pane19).EndDeferLoad();
			((MSAvalon.Windows.Serialization.ILoaded)pane18).EndDeferLoad();
			((MSAvalon.Windows.Serialization.ILoaded)pane9).EndDeferLoad();
			((MSAvalon.Windows.Serialization.ILoaded)pane8).EndDeferLoad();
			((MSAvalon.Windows.Serialization.ILoaded)pane6).EndDeferLoad();
			((MSAvalon.Windows.Serialization.ILoaded)this).EndDeferLoad();
		}
		/// <summary>
		/// Handler attached to Loaded in _InitializeThis; its body is empty.
		/// </summary>
		private void PaneLoaded(object sender, EventArgs e) {
		}

		/// <summary>
		/// The top level is set only when no path has been chosen yet, so after drilling down a
		/// later click reloads the file and redraws the same level.
		/// </summary>
		private void onButtonClick(object sender, ClickEventArgs e) {
			if (currXPath == null)
				currXPath = "/*/*";
			BuildIt();
		}
		/// <summary>
		/// Loads the rows for currXPath, lets Treemap.Treemap lay them out to the main canvas's
		/// size, then rebuilds the canvas children. The table read back from GetData must have id,
		/// name, x, y, width, height, r, g and b columns.
		/// </summary>
		private void BuildIt() {
			Treemap.Treemap oMap = new Treemap.Treemap();
			// The int casts truncate the canvas size to whole units; e.g. a width of 640.7 becomes
			// 640.
			oMap.Width = (int)oMainCanvas.Width.Value;
			oMap.Height = (int)oMainCanvas.Height.Value;
			oMap.DataSource = LoadData();
			oMap.CalcMap();
			// Kept in the field so MoveInfo can find the row for a hovered label.
			ds = oMap.GetData();
			// After a previous build the popup is the last child, so removing all but the last
			// clears the old borders. On the first build the popup is the only child, the count is
			// 1, and nothing is removed.
			if (oMainCanvas.Children.Count > 1)
				oMainCanvas.Children.RemoveRange(0, oMainCanvas.Children.Count - 1);
			for (int i = 0; i < ds.Tables[0].Rows.Count; i++) {
				Border oBorder = new Border();
				Text oText = new Text();
				// Concatenation turns the id into a string, giving an empty string for null;
				// MoveInfo and DrillDown read this ID back.
				oText.ID = "" + ds.Tables[0].Rows[i]["id"];
				// Position and size are parsed from the cell text; a cell that does not parse as a
				// double throws FormatException.
				Canvas.SetLeft(oBorder, new MSAvalon.Windows.Length(double.Parse(ds.Tables[0].Rows[i]["x"].ToString()), MSAvalon.Windows.UnitType.Pixel));
				Canvas.SetTop(oBorder, new MSAvalon.Windows.Length(double.Parse(ds.Tables[0].Rows[i]["y"].ToString()), MSAvalon.Windows.UnitType.Pixel));
				oBorder.Width = new MSAvalon.Windows.Length(double.Parse(ds.Tables[0].Rows[i]["width"].ToString()), MSAvalon.Windows.UnitType.Pixel);
				oBorder.Height = new MSAvalon.Windows.Length(double.Parse(ds.Tables[0].Rows[i]["height"].ToString()), MSAvalon.Windows.UnitType.Pixel);
				oBorder.BorderBrush = new MSAvalon.Windows.Media.SolidColorBrush(MSAvalon.Windows.Media.Color.FromRGB(102,102,102));
				oBorder.BorderThickness = new MSAvalon.Windows.Thickness(new MSAvalon.Windows.Length(2, MSAvalon.Windows.UnitType.Pixel));
				oBorder.Cursor = MSAvalon.Windows.Input.Cursor.Hand;
				// Each colour channel must parse as 0 to 255; e.g. a value of 256 makes byte.Parse
				// throw OverflowException.
				oBorder.Background = new MSAvalon.Windows.Media.SolidColorBrush(MSAvalon.Windows.Media.Color.FromRGB(byte.Parse(ds.Tables[0].Rows[i]["r"].ToString()), byte.Parse(ds.Tables[0].Rows[i]["g"].ToString()), byte.Parse(ds.Tables[0].Rows[i]["b"].ToString())));
				oText.Foreground = new MSAvalon.Windows.Media.SolidColorBrush(Colors.White);
				// The label takes 98 % of the border and is clipped, wrapped and ellipsis-trimmed,
				// so long names stay inside small rectangles.
				oText.Width = new MSAvalon.Windows.Length(98, MSAvalon.Windows.UnitType.Percent);
				oText.Height = new MSAvalon.Windows.Length(98, MSAvalon.Windows.UnitType.Percent);
				oText.ClipToBounds = true;
				oText.TextWrap = MSAvalon.Windows.TextWrap.WrapWithOverflow;
				oText.TextTrimming = MSAvalon.Windows.TextTrimming.CharacterEllipsis;
				oText.VerticalAlignment = MSAvalon.Windows.Media.VerticalAlignment.Top;
				oText.HorizontalAlignment = MSAvalon.Windows.HorizontalAlignment.Center;
				oText.FontSize = new MSAvalon.Windows.FontSize(10);
				((MSAvalon.Windows.Serialization.IAddChild)oText).AddText(ds.Tables[0].Rows[i]["name"].ToString());
				// Enter and leave both call HighlightBorder, which toggles the border, so it turns
				// white on enter and back to grey on leave.
				oText.MouseEnter += new MouseEventHandler(HighlightBorder);
				oText.MouseLeave += new MouseEventHandler(HighlightBorder);
				// Releasing the left button over a label drills down through DrillDown.
				oText.MouseLeftButtonUp += new MouseButtonEventHandler(DrillDown);
				((MSAvalon.Windows.Serialization.IAddChild)oBorder).AddChild(oText);
				oMainCanvas.Children.Add(oBorder);
			}
			// Removing and re-adding the popup makes it the last child, drawn above the new
			// borders, and keeps the removal of all but the last child correct on the next build.
			oMainCanvas.Children.Remove(oInfoCanvas);
			oMainCanvas.Children.Add(oInfoCanvas);
		}
		/// <summary>
		/// Reads the XML file through one navigator in two passes. The first pass reads the root
		/// element's Size, Change and Date attributes for the header and footer. The second turns
		/// the nodes matched by currXPath into table rows. Along the way it also rewrites the
		/// highest, lowest and overview texts.
		/// </summary>
		private DataSet LoadData() {
			XPathDocument oDoc = new XPathDocument("c:\\YahooData.xml");
			XPathNavigator oNav = oDoc.CreateNavigator();
			// Selects the root element; MoveNext must run before Current is positioned on it.
			XPathNodeIterator oNodes = oNav.Select("/*");
			oNodes.MoveNext();
			// The root's attribute values are inserted as they are; e.g. Size="A" and Change="B"
			// give "Showing A against B".
			textShowing.TextRange.Text = "Showing " + oNodes.Current.GetAttribute("Size", oNav.NamespaceURI) + " against " + oNodes.Current.GetAttribute("Change", oNav.NamespaceURI);
			textUpdated.TextRange.Text = "Date Last Updated " + oNodes.Current.GetAttribute("Date", oNav.NamespaceURI);
			oNodes = oNav.Select(currXPath);
			// Sentinels so the first node sets both highest and lowest. Only strictly larger or
			// smaller values replace them, so on ties the earlier node keeps the label; e.g.
			// changes 1.5, -2 and 3 set highest at 1.5 and then 3, and lowest at 1.5 and then -2.
			double oHighest = double.MinValue;
			double oLowest = double.MaxValue;
			DataSet ds = new DataSet();
			DataTable dtRows = new DataTable();
			dtRows.Locale = System.Globalization.CultureInfo.InvariantCulture;
			dtRows.Columns.Add("id", typeof(System.String));
			dtRows.Columns.Add("name", typeof(System.String));
			dtRows.Columns.Add("size", typeof(System.Single));
			dtRows.Columns.Add("change", typeof(System.Single));
			while (oNodes.MoveNext()) {
				// The invariant culture makes '.' the decimal separator whatever the user's
				// locale; a missing Change attribute yields an empty string and double.Parse
				// throws FormatException.
				double oChange = double.Parse(oNodes.Current.GetAttribute("Change", oNav.NamespaceURI), System.Globalization.CultureInfo.InvariantCulture);
				if (oChange > oHighest) {
					textHighest.TextRange.Text = "Highest: " + oNodes.Current.GetAttribute("Name", oNav.NamespaceURI) + " (" + oChange + ")";
					oHighest = oChange;
				}
				if (oChange < oLowest) {
					textLowest.TextRange.Text = "Lowest: " + oNodes.Current.GetAttribute("Name", oNav.NamespaceURI) + " (" + oChange + ")";
					oLowest = oChange;
				}
				DataRow dr = dtRows.NewRow();
				dr["id"] = oNodes.Current.GetAttribute("Id", oNav.NamespaceURI);
				dr["name"] = oNodes.Current.GetAttribute("Name", oNav.NamespaceURI);
				// Size and change are assigned as attribute strings; the row converts them to the
				// columns' Single type.
				dr["size"] = oNodes.Current.GetAttribute("Size", oNav.NamespaceURI);
				dr["change"] = oNodes.Current.GetAttribute("Change", oNav.NamespaceURI);
				dtRows.Rows.Add(dr);
				// Rewritten for every node, so the header ends with the last node's element name;
				// with no matching nodes it keeps its previous text.
				textOverview.TextRange.Text = oNodes.Current.Name + " Overview";
			}
			ds.Tables.Add(dtRows);
			return ds;
		}

		/// <summary>
		/// Keeps the popup 10 px right of and below the pointer; e.g. a pointer at (120, 45) places
		/// it at (130, 55). The popup text changes only when the event source is exactly a Text
		/// label. Such labels exist only after BuildIt has set ds, so ds is filled whenever the
		/// lookup runs.
		/// </summary>
		private void MoveInfo(object sender, MSAvalon.Windows.Input.MouseEventArgs e) {
			Point oP = e.GetPosition(oMainCanvas);
			Canvas.SetLeft(oInfoCanvas, new MSAvalon.Windows.Length(oP.X + 10));
			Canvas.SetTop(oInfoCanvas, new MSAvalon.Windows.Length(oP.Y + 10));
			if (e.Source.GetType().Equals(typeof(Text))) {
				DataRow[] foundRows;
				// Single quotes in the id are doubled so the DataTable filter still parses as one
				// quoted string; e.g. a'b becomes 'a''b'.
				foundRows = ds.Tables[0].Select("id = '" + ((Text)e.Source).ID.Replace("'", "''") + "'");
				oInfoName.TextRange.Text = foundRows[0]["name"].ToString();
				oInfoSize.TextRange.Text = "Size: " + foundRows[0]["size"].ToString();
				oInfoChange.TextRange.Text = "Change: " + foundRows[0]["change"].ToString();
			}
		}
		/// <summary>
		/// The popup stays in the canvas; switching Opacity alone hides it here and shows it in
		/// ShowInfo.
		/// </summary>
		private void HideInfo(object sender, MSAvalon.Windows.Input.MouseEventArgs e) {
			oInfoCanvas.Opacity = 0;
		}
		private void ShowInfo(object sender, MSAvalon.Windows.Input.MouseEventArgs e) {
			oInfoCanvas.Opacity = 1;
		}
		/// <summary>
		/// Toggles the border between white and grey (102,102,102): white goes back to grey, and
		/// any other colour becomes white. It relies on enter and leave alternating, starting from
		/// the grey border that BuildIt sets.
		/// </summary>
		private void HighlightBorder(object sender, MSAvalon.Windows.Input.MouseEventArgs e) {
			Text oText = (Text) sender;
			Border oBorder = (Border) oText.Parent;
			SolidColorBrush oBrush = (SolidColorBrush) oBorder.BorderBrush;
			if (oBrush.Color == MSAvalon.Windows.Media.Colors.White)
				oBorder.BorderBrush = new MSAvalon.Windows.Media.SolidColorBrush(MSAvalon.Windows.Media.Color.FromRGB(102,102,102));
			else
				oBorder.BorderBrush = new MSAvalon.Windows.Media.SolidColorBrush(Colors.White);
		}

		private void DrillDown(object sender, MSAvalon.Windows.Input.MouseButtonEventArgs e) {
			string id = ((Text) sender).ID;
			if (id.StartsWith("I"))
				currXPath = "/*/*[@Id='" + id + "']/*";
			else if (currXPath == "/*/*[@Id='I3']/*" && id.Equals("S1"))
				currXPath = "/*/*[@Id='I3']/*[@Id='S1']/*";
			else {
				// The message box is modal, so the path is reset and the map rebuilt only after it
				// is closed.
				MessageBox.Show("Info: Would navigate to down to the sector/company, but we'll return to the top Overview level", "XAML Treemap Demo", MessageBoxButtons.OK, MessageBoxImage.Information);
				currXPath = "/*/*";
			}
			BuildIt();
		}
	}


}
