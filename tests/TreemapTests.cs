/*
 * Drives Treemap.Treemap through the Map helper, which builds a one-table DataSet from size and
 * change arrays. The tests check tile geometry, colours, the columns GetData returns, the shape of
 * YahooData.xml, and that the example prints the same output under any culture. RunExample runs
 * Program.Main against captured console output under a chosen culture and restores both
 * afterwards.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Xml.XPath;
using Xunit;

namespace TreemapTests
{
	public class TreemapTests
	{
		/// <summary>
		/// Rows are named T0, T1 and so on in array order, and the tests read results back by that
		/// same row index.
		/// </summary>
		private static DataTable Map(int width, int height, double changeLimit, float[] sizes, float[] changes)
		{
			DataSet ds = new DataSet();
			DataTable tbl = new DataTable();
			tbl.Columns.Add("id", typeof(string));
			tbl.Columns.Add("name", typeof(string));
			tbl.Columns.Add("size", typeof(float));
			tbl.Columns.Add("change", typeof(float));
			for (int i = 0; i < sizes.Length; i++)
				tbl.Rows.Add("T" + i, "Tile " + i, sizes[i], changes[i]);
			ds.Tables.Add(tbl);

			Treemap.Treemap oMap = new Treemap.Treemap();
			oMap.Width = width;
			oMap.Height = height;
			// Zero or less leaves the Treemap's own ChangeLimit untouched.
			if (changeLimit > 0)
				oMap.ChangeLimit = changeLimit;
			oMap.DataSource = ds;
			oMap.CalcMap();
			return oMap.GetData().Tables[0];
		}

		/// <summary>
		/// These sizes sum to 24, so on 600 x 400 each unit is 10000 square units and each 6
		/// becomes a 300 x 200 tile.
		/// </summary>
		private static readonly float[] Sizes = { 6, 6, 4, 3, 2, 2, 1 };
		private static readonly float[] NoChange = { 0, 0, 0, 0, 0, 0, 0 };

		// x, y, width and height of each tile on 600 x 400: two 300 x 200 tiles stacked on the left, then the rest
		private static readonly float[][] WideTiles =
		{
			new float[] { 0, 0, 300, 200 },
			new float[] { 0, 200, 300, 200 },
			new float[] { 300, 0, 171.43f, 233.33f },
			new float[] { 471.43f, 0, 128.57f, 233.33f },
			new float[] { 300, 233.33f, 120, 166.67f },
			new float[] { 420, 233.33f, 120, 166.67f },
			new float[] { 540, 233.33f, 60, 166.67f },
		};

		// 400 x 600 takes its strips across instead of down: the same tiles mirrored in the diagonal
		[Theory]
		[InlineData(600, 400)]
		[InlineData(400, 600)]
		public void LaysOutSquarifiedStripsAlongTheShorterSide(int width, int height)
		{
			DataTable tbl = Map(width, height, 0, Sizes, NoChange);
			Assert.Equal(WideTiles.Length, tbl.Rows.Count);
			for (int i = 0; i < WideTiles.Length; i++)
			{
				DataRow row = tbl.Rows[i];
				float x = (float)row["x"], y = (float)row["y"], w = (float)row["width"], h = (float)row["height"];
				float[] e = WideTiles[i];
				// On a portrait area every expected tile swaps x with y and width with height.
				if (height > width)
					e = new float[] { e[1], e[0], e[3], e[2] };
				Assert.Equal(e[0], x, 0.01f);
				Assert.Equal(e[1], y, 0.01f);
				Assert.Equal(e[2], w, 0.01f);
				Assert.Equal(e[3], h, 0.01f);
				// Area stays proportional to size: the 4 gives 4 / 24 * 240000 = 40000, which is
				// close to 171.43 * 233.33.
				Assert.Equal(Sizes[i] / 24 * width * height, w * h, 1f);
				Assert.True(x >= 0 && y >= 0 && x + w <= width + 0.01f && y + h <= height + 0.01f);
			}
		}

		// a tile too thin for a strip of its own (ratio past 999) still gets one: the layout ends
		[Fact]
		public async Task GivesATinyLastTileItsOwnStrip()
		{
			// The layout runs on another thread, raced against ten seconds, so a layout that never
			// ends fails the test instead of hanging it.
			Task<DataTable> map = Task.Run(() => Map(400, 300, 0, new float[] { 1000, 0.5f }, new float[] { 0, 0 }));
			Assert.Same(map, await Task.WhenAny(map, Task.Delay(10000)));
			DataRow tiny = (await map).Rows[1];
			// 0.5 of 1000.5 on 400 x 300 is about 60 square units, and the full height of 300
			// leaves a width of 0.2 that ends at the right edge, 400.
			Assert.Equal(399.8f, (float)tiny["x"], 0.01f);
			Assert.Equal(0.2f, (float)tiny["width"], 0.01f);
			Assert.Equal(300f, (float)tiny["height"], 0.1f);
		}

		[Fact]
		public void ColoursGainsGreenAndLossesRedClampedAtChangeLimit()
		{
			// With limit 5, change 2 gives 2 / 5 * 255 = 102 green (#66) and -2 the same in red.
			// 10 and -7.5 clamp to 255, and 0 gives black.
			DataTable tbl = Map(600, 400, 5, new float[] { 5, 4, 3, 2, 1 }, new float[] { 2, -2, 10, -7.5f, 0 });
			int[][] rgb = { new int[] { 0, 102, 0 }, new int[] { 102, 0, 0 }, new int[] { 0, 255, 0 }, new int[] { 255, 0, 0 }, new int[] { 0, 0, 0 } };
			string[] html = { "#006600", "#660000", "#00FF00", "#FF0000", "#000000" };
			for (int i = 0; i < html.Length; i++)
			{
				Assert.Equal(rgb[i], new int[] { (int)tbl.Rows[i]["r"], (int)tbl.Rows[i]["g"], (int)tbl.Rows[i]["b"] });
				Assert.Equal(html[i], tbl.Rows[i]["htmlColour"]);
			}
		}

		[Fact]
		public void GetDataDropsTheWorkingColumns()
		{
			DataColumnCollection columns = Map(600, 400, 0, Sizes, NoChange).Columns;
			// GetData must return exactly these twelve columns, in this order.
			string[] names = { "id", "name", "size", "change", "x", "y", "width", "height", "htmlColour", "r", "g", "b" };
			Assert.Equal(names.Length, columns.Count);
			for (int i = 0; i < names.Length; i++)
				Assert.Equal(names[i], columns[i].ColumnName);
		}

		[Fact]
		public void DataFileServesEachLevelThatPane1DrillsInto()
		{
			XPathNavigator oNav = new XPathDocument("YahooData.xml").CreateNavigator();
			// The top level, the children of I3, and the children of S1 under I3.
			foreach (string xPath in new string[] { "/*/*", "/*/*[@Id='I3']/*", "/*/*[@Id='I3']/*[@Id='S1']/*" })
			{
				XPathNodeIterator oNodes = oNav.Select(xPath);
				Assert.InRange(oNodes.Count, 4, 8);
				double last = double.MaxValue;
				while (oNodes.MoveNext())
				{
					double size = double.Parse(oNodes.Current.GetAttribute("Size", ""), System.Globalization.CultureInfo.InvariantCulture);
					// Sizes are at least 0.01 and never rise in document order. last starts at
					// double.MaxValue, so the first node only has to meet the lower bound.
					Assert.InRange(size, 0.01, last);
					last = size;
				}
			}
			Assert.Equal(0, oNav.Select("/*/*[not(starts-with(@Id, 'I')) or not(*)] | /*/*//*[starts-with(@Id, 'I')]").Count);
		}

		// the README's example reads the file's numbers alike whatever the machine's culture (printed here in the invariant one)
		[Fact]
		public void ExampleLaysOutTheDataFileTheSameUnderACommaDecimalCulture()
		{
			string invariant = RunExample(CultureInfo.InvariantCulture);
			Assert.Contains("I2\tFinancials\tx 0\ty 220.22\twidth 318.55\theight 179.78", invariant);
			// The writer is invariant, so equal output means the de-DE culture changed neither how
			// the file was read nor the layout.
			Assert.Equal(invariant, RunExample(new CultureInfo("de-DE")));
		}

		private static string RunExample(CultureInfo culture)
		{
			// Culture and Console.Out are put back in finally, so a throwing Main leaves neither
			// changed for other tests.
			CultureInfo saved = CultureInfo.CurrentCulture;
			TextWriter savedOut = Console.Out;
			// An invariant writer keeps the printed decimals dotted whatever the current culture.
			StringWriter output = new StringWriter(CultureInfo.InvariantCulture);
			try
			{
				CultureInfo.CurrentCulture = culture;
				Console.SetOut(output);
				TreemapExample.Program.Main(new string[] { "YahooData.xml" });
			}
			finally
			{
				CultureInfo.CurrentCulture = saved;
				Console.SetOut(savedOut);
			}
			return output.ToString();
		}
	}
}
