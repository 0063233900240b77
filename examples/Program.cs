/*
 * Reads the Id, Name, Size and Change attributes of each node an XPath selects from an XML file
 * into a one-table DataSet. It passes that DataSet to Treemap.Treemap for a 600 x 400 layout and
 * writes one tab-separated line per resulting tile. The first argument replaces the file and the
 * second the XPath.
 */
using System;
using System.Data;
using System.Xml.XPath;

namespace TreemapExample
{
	// Loads a level of a file in YahooData.xml's form as Pane1.LoadData does, lays it out as Pane1.BuildIt does, and prints the tiles.
	public class Program
	{
		public static void Main(string[] args)
		{
			string file = args.Length > 0 ? args[0] : "src/YahooData.xml";
			string xPath = args.Length > 1 ? args[1] : "/*/*";

			XPathNavigator oNav = new XPathDocument(file).CreateNavigator();
			XPathNodeIterator oNodes = oNav.Select(xPath);
			DataSet ds = new DataSet();
			DataTable dtRows = new DataTable();
			// Size and change arrive as attribute strings, and the invariant locale makes the
			// table convert them the same way under any current culture. The tests check this
			// under de-DE.
			dtRows.Locale = System.Globalization.CultureInfo.InvariantCulture;
			dtRows.Columns.Add("id", typeof(System.String));
			dtRows.Columns.Add("name", typeof(System.String));
			dtRows.Columns.Add("size", typeof(System.Single));
			dtRows.Columns.Add("change", typeof(System.Single));
			while (oNodes.MoveNext())
			{
				DataRow dr = dtRows.NewRow();
				dr["id"] = oNodes.Current.GetAttribute("Id", oNav.NamespaceURI);
				dr["name"] = oNodes.Current.GetAttribute("Name", oNav.NamespaceURI);
				dr["size"] = oNodes.Current.GetAttribute("Size", oNav.NamespaceURI);
				dr["change"] = oNodes.Current.GetAttribute("Change", oNav.NamespaceURI);
				dtRows.Rows.Add(dr);
			}
			ds.Tables.Add(dtRows);

			Treemap.Treemap oMap = new Treemap.Treemap();
			oMap.Width = 600;
			oMap.Height = 400;
			oMap.DataSource = ds;
			oMap.CalcMap();
			foreach (DataRow row in oMap.GetData().Tables[0].Rows)
				Console.WriteLine("{0}\t{1}\tx {2:0.##}\ty {3:0.##}\twidth {4:0.##}\theight {5:0.##}\t{6}", row["id"], row["name"], row["x"], row["y"], row["width"], row["height"], row["htmlColour"]);
		}
	}
}
