/*
 * Lays out the first source table's rows as rectangles filling a Width by Height area, strip by
 * strip, and colours each by its change. CopyValues fills a working table, and CalcMap scales
 * sizes to areas and sets colours. CalcMap then grows each strip while Try reports that the newest
 * rectangle's aspect ratio is not getting worse. Set Width, Height and DataSource, call CalcMap,
 * then call GetData once: it drops the working columns, so a second call throws.
 */
using System;
using System.Data;
using System.Drawing;

namespace Treemap
{
	public class Treemap
	{
		private int width;
		private int height;

		public Int32 Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
			}
		}

		public Int32 Height
		{
			get
			{
				return this.height;
			}
			set
			{
				this.height = value;
			}
		}

		/// <summary>
		/// A change of this magnitude maps to full colour intensity 255; with 4, a change of 2
		/// gives 127, green when positive and red when negative.
		/// </summary>
		private double changeLimit = 4;
		private float remainingWidth;
		private float remainingHeight;
		/// <summary>
		/// Top-left corner of the area not yet covered by placed strips; CalcMap does not reset
		/// these.
		/// </summary>
		private float offsetX = 0;
		private float offsetY = 0;

		public double ChangeLimit
		{
			get
			{
				return this.changeLimit;
			}
			set
			{
				this.changeLimit = value;
			}
		}

		private DataSet ds;
		public DataSet DataSource
		{
			set
			{
				this.ds = value;
			}
		}
		
		private DataSet returnDs;
		
		public Treemap()
		{
			returnDs = new DataSet();
			DataTable tbl = new DataTable();
			
			tbl.Columns.Add ("id", typeof (string));
			tbl.Columns.Add ("name", typeof (string));
			tbl.Columns.Add ("size", typeof (float));
			tbl.Columns.Add ("change", typeof (float));
			tbl.Columns.Add ("x", typeof (float));
			tbl.Columns.Add ("y", typeof (float));
			tbl.Columns.Add ("width", typeof (float));
			tbl.Columns.Add ("height", typeof (float));
			tbl.Columns.Add ("htmlColour", typeof (string));
			tbl.Columns.Add ("r", typeof (Int32));
			tbl.Columns.Add ("g", typeof (Int32));
			tbl.Columns.Add ("b", typeof (Int32));
			
			// Working columns: the scaled size, the scaled change, and the candidate rectangle
			// size written by the latest Try.
			tbl.Columns.Add ("sizeTmp", typeof (float));
			tbl.Columns.Add ("changeTmp", typeof (float));
			tbl.Columns.Add ("widthTmp", typeof (float));
			tbl.Columns.Add ("heightTmp", typeof (float));
			
			returnDs.Tables.Add (tbl);
		}
		
		public DataSet GetData()
		{
			returnDs.Tables[0].Columns.Remove ("sizeTmp");
			returnDs.Tables[0].Columns.Remove ("changeTmp");
			returnDs.Tables[0].Columns.Remove ("widthTmp");
			returnDs.Tables[0].Columns.Remove ("heightTmp");
			return returnDs;
		}
		
		public void CalcMap()
		{
			CopyValues();
			
			remainingWidth = width;
			remainingHeight = height;
			
			double dMap = 0;
			double dTotalMoney = 0;
			
			DataTable tbl = returnDs.Tables[0];
			for (int i = 0; i < tbl.Rows.Count; i++)
				dTotalMoney += (float)tbl.Rows[i]["sizeTmp"];
			
			// Makes the sizeTmp values sum to width*height/100, and Try multiplies back by 100.
			// For 200 by 100 with sizes 30 and 70, dMap is 2, giving 60 and 140.
			dMap = (width * height) / dTotalMoney / 100;
			
			for (int i = 0; i < tbl.Rows.Count; i++)
			{
				tbl.Rows[i]["sizeTmp"] = dMap * (float)tbl.Rows[i]["sizeTmp"];
				tbl.Rows[i]["changeTmp"] = (255 / changeLimit * (float)tbl.Rows[i]["changeTmp"]);
				
				if ((float)tbl.Rows[i]["changeTmp"] > 255)
					tbl.Rows[i]["changeTmp"] = 255;
				else if ((float)tbl.Rows[i]["changeTmp"] < -255)
					tbl.Rows[i]["changeTmp"] = -255;
				
				if ((float)tbl.Rows[i]["changeTmp"] >= 0)
				{
					tbl.Rows[i]["r"] = 0;
					tbl.Rows[i]["g"] = (int)(float)tbl.Rows[i]["changeTmp"];
					tbl.Rows[i]["b"] = 0;
					tbl.Rows[i]["htmlColour"] = ColorTranslator.ToHtml(Color.FromArgb(0, (int)(float)tbl.Rows[i]["changeTmp"], 0));
				} else
				{
					tbl.Rows[i]["r"] = (int)Math.Abs((float)tbl.Rows[i]["changeTmp"]);
					tbl.Rows[i]["g"] = 0;
					tbl.Rows[i]["b"] = 0;
					tbl.Rows[i]["htmlColour"] = ColorTranslator.ToHtml(Color.FromArgb((int)Math.Abs((float)tbl.Rows[i]["changeTmp"]), 0, 0));
				}
			}
			
			int start = 0;
			int end = 0;
			
			// When the free area is wider than tall, the strip is a column stacked downward at its
			// left edge; otherwise it is a row along its top.
			bool vert = DrawVert(remainingWidth, remainingHeight);
			float ratio = float.PositiveInfinity;
			
			while (true)
			{
				for(; end != tbl.Rows.Count; end++)
				{
					float _ratio = Try(start, end, vert);
					// Ratio starts at infinity, so each strip takes at least one row. Once adding
					// row end worsens the ratio, rows start to end-1 are placed with the sizes
					// from their previous try. With the numbers above, row 0 alone is 60 by 100
					// (ratio 1.67). With row 1 added it becomes 200 by 70 (ratio 2.86), so row 0
					// is placed and row 1 fills the 140 by 100 remainder at x=60.
					if(_ratio > ratio || _ratio < 1)
					{
						float xOffset = 0;
						float yOffset = 0;
						for(int i=start; i < end; i++)
						{
							tbl.Rows[i]["x"] = offsetX + xOffset;
							tbl.Rows[i]["y"] = offsetY + yOffset;
							if(vert)
								yOffset += (float)tbl.Rows[i]["height"];
							else
								xOffset += (float)tbl.Rows[i]["width"];
						}
						if(vert)
							offsetX += (float)tbl.Rows[start]["width"];
						else
							offsetY += (float)tbl.Rows[start]["height"];
						remainingWidth = width - offsetX;
						remainingHeight = height - offsetY;
						vert = DrawVert(remainingWidth, remainingHeight);
						start = end;
						end = start;
						ratio = float.PositiveInfinity;
						break;
					}
					// Only accepted sizes reach width and height, so the widthTmp and heightTmp of
					// a rejected try never reach placed rows.
					for(int i=start; i <= end; i++)
					{
						tbl.Rows[i]["width"] = tbl.Rows[i]["widthTmp"];
						tbl.Rows[i]["height"] = tbl.Rows[i]["heightTmp"];
					}
					ratio = _ratio;
				}
				if (end == tbl.Rows.Count)
					break;
			}
			
			// Places the final strip, which the loop leaves open when end reaches the row count.
			float xOffset2 = 0;
			float yOffset2 = 0;
			for(int i=start; i < end; i++)
			{
				tbl.Rows[i]["x"] =  offsetX + xOffset2;
				tbl.Rows[i]["y"] =  offsetY + yOffset2;
				if(vert)
					yOffset2 += (float)tbl.Rows[i]["height"];
				else
					xOffset2 += (float)tbl.Rows[i]["width"];
			}
		}
		
		/// <summary>
		/// Treats rows start to end as one strip whose thickness is sum*100 divided by the
		/// remaining side. The strip is split along that side by each row's share of sizeTmp.
		/// Returns the aspect ratio of the last row only.
		/// </summary>
		private float Try(int start, int end, bool vert)
		{
			float sum = 0;
			float ret = 0;
			for(int i = start; i <= end; i++)
				sum += (float)returnDs.Tables[0].Rows[i]["sizeTmp"];
			float _width, _height;

			if(vert)
			{
				_width = sum / remainingHeight * 100;
				_height = remainingHeight;
			}
			else
			{
				_height = sum / remainingWidth * 100;
				_width = remainingWidth;
			}
			for(int i=start; i <= end; i++)
			{
				if(vert)
				{
					returnDs.Tables[0].Rows[i]["widthTmp"] = _width;
					returnDs.Tables[0].Rows[i]["heightTmp"] = _height*((float)returnDs.Tables[0].Rows[i]["sizeTmp"] / sum);
				}else{
					returnDs.Tables[0].Rows[i]["widthTmp"] = _width * ((float)returnDs.Tables[0].Rows[i]["sizeTmp"] / sum);
					returnDs.Tables[0].Rows[i]["heightTmp"] = _height;
				}
				ret = Math.Max((float)returnDs.Tables[0].Rows[i]["heightTmp"] / (float)returnDs.Tables[0].Rows[i]["widthTmp"],
					(float)returnDs.Tables[0].Rows[i]["widthTmp"] / (float)returnDs.Tables[0].Rows[i]["heightTmp"]);
			}
			return ret;
		}
		
		private bool DrawVert (float width, float height) 
		{
			return width>height;
		}
		
		/// <summary>
		/// Appends one row per source row on each call; the first source table needs id, name, size
		/// and change columns.
		/// </summary>
		public void CopyValues()
		{
			DataRow dr;
			
			for(int i = 0; i < ds.Tables[0].Rows.Count; i++)
			{
				dr = returnDs.Tables[0].NewRow();
				dr["id"] = ds.Tables[0].Rows[i]["id"];
				dr["name"] = ds.Tables[0].Rows[i]["name"];
				dr["size"] = ds.Tables[0].Rows[i]["size"];
				dr["change"] = ds.Tables[0].Rows[i]["change"];
				
				dr["sizeTmp"] = dr["size"];
				dr["changeTmp"] = dr["change"];
				dr["height"] = 0;
				dr["width"] = 0;
				dr["widthTmp"] = 0;
				dr["heightTmp"] = 0;
				
				returnDs.Tables[0].Rows.Add(dr);
			}
		}
	}
}
