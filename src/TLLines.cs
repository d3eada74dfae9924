/*
 * Keeps one shared collection of trading level lines that is built only when first needed, and
 * defines five chart line types that each hold a price and a label precision. Each level type
 * keeps its values in public fields set by its constructors. Its Run method must then be called to
 * copy them onto the inherited control point, pen, label font and format. Run also gives each tier
 * its own dash, width, colour and font size, and fixes the line in place. Constructors that omit
 * the precision default to two decimals.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Easychart.Finance.Objects;
using Easychart.Finance;

namespace ELRIVIK {
	public partial class TradingLevelLines {

		/// <summary>
		/// Backing store for Lines, which stays null until the first read, so setting it back to
		/// null makes the next read build the list again.
		/// </summary>
		public static ArrayList m_Lines;

		public static ArrayList Lines {
			// On first access this creates the list and shows a wait cursor while BuildLines fills
			// it, then restores the default cursor; later reads return the same instance without
			// rebuilding.
			get {
				if (m_Lines == null) {
					Cursor.Current = Cursors.WaitCursor;
					m_Lines = new ArrayList();
					BuildLines();
					Cursor.Current = Cursors.Default;
				}
				return m_Lines;
			}
		}
	}

	public class MajorTradingLevel : SingleLineObject {

		/// <summary>
		/// Price the line is drawn at; it reaches the first control point only when
		/// MajorTradingLevelRun is called.
		/// </summary>
		public double pointValue = 0;

		/// <summary>
		/// Digits shown in the label; Run turns this into a fixed-point format string, so 3 becomes
		/// "f3".
		/// </summary>
		public int decimalPlacesValue = 0;

		public MajorTradingLevel() {}

		public MajorTradingLevel(double point) : this(point, 2) {}

		public MajorTradingLevel(double point, int decimalPlaces) {
			pointValue = point;
			decimalPlacesValue = decimalPlaces;
		}

		/// <summary>
		/// Copies the stored price and precision onto the drawing object, so changes made to the
		/// fields afterwards only show once this runs again.
		/// </summary>
		public void MajorTradingLevelRun() {
			LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			ControlPoints[0].Y = pointValue;
			LinePen.Width = 2;
			LinePen.Color = TLColors.color_majTLOrange;

			ObjectFont.Alignment = StringAlignment.Near;
			ObjectFont.LineAlignment = StringAlignment.Near;
			this.ObjectFont.TextBrush.Color = TLColors.color_majTLOrange;
			this.DataFormat = "f"+decimalPlacesValue;
			this.ObjectFont.TextFont = new Font("Verdana", 9);
			this.CanMove = false;
		}
	}
	
	public class SpecialNumbersLevel : SingleLineObject {

		public double pointValue = 0;

		public int decimalPlacesValue = 0;

		/// <summary>
		/// Pen width, which defaults to 2 through the shorter constructors.
		/// </summary>
		public int widthValue = 0;

		public SpecialNumbersLevel() {}

		public SpecialNumbersLevel(double point) : this(point, 2) {}

		public SpecialNumbersLevel(double point, int decimalPlaces) : this(point, decimalPlaces, 2) {}

		public SpecialNumbersLevel(double point, int decimalPlaces, int width) {
			pointValue = point;
			decimalPlacesValue = decimalPlaces;
			widthValue = width;
		}

		public void SpecialNumbersLevelRun() {
			LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			ControlPoints[0].Y = pointValue;
			// Prices above 1000 are forced to width 1, so 1250 draws a width-1 line even if 2 was
			// passed; widthValue itself is overwritten, so the change lasts.
			if(pointValue > 1000) {
				widthValue = 1;
			}
			LinePen.Width = widthValue;
			LinePen.Color = TLColors.color_speTLOrange;

			ObjectFont.Alignment = StringAlignment.Near;
			ObjectFont.LineAlignment = StringAlignment.Near;
			this.ObjectFont.TextBrush.Color = TLColors.color_speTLOrange;
			this.DataFormat = "f"+decimalPlacesValue;
			this.ObjectFont.TextFont = new Font("Verdana", 9);
			this.CanMove = false;
		}
	}

	public class MediumTradingLevel : SingleLineObject {

		public double pointValue = 0;

		public int decimalPlacesValue = 0;

		public MediumTradingLevel() {}

		public MediumTradingLevel(double point) : this(point, 2) {}

		public MediumTradingLevel(double point, int decimalPlaces) {
			pointValue = point;
			decimalPlacesValue = decimalPlaces;
		}

		public void MediumTradingLevelRun() {
			LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			ControlPoints[0].Y = pointValue;
			LinePen.Width = 2;
			LinePen.Color = TLColors.color_medTLGrey;

			ObjectFont.Alignment = StringAlignment.Near;
			ObjectFont.LineAlignment = StringAlignment.Near;
			this.ObjectFont.TextBrush.Color = TLColors.color_medTLGrey;
			this.DataFormat = "f"+decimalPlacesValue;
			this.ObjectFont.TextFont = new Font("Verdana", 9);
			this.CanMove = false;
		}
	}

	public class MinorTradingLevel : SingleLineObject {

		public double pointValue = 0;

		public int decimalPlacesValue = 0;

		public MinorTradingLevel() {}

		public MinorTradingLevel(double point) : this(point, 2) {}

		public MinorTradingLevel(double point, int decimalPlaces) {
			pointValue = point;
			decimalPlacesValue = decimalPlaces;
		}

		public void MinorTradingLevelRun() {
			// Dashed, width 1 and a 7-point label set this tier apart from the solid width-2 major
			// and medium lines.
			LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			ControlPoints[0].Y = pointValue;
			LinePen.Width = 1;
			LinePen.Color = TLColors.color_minTLDarkBlue;

			ObjectFont.Alignment = StringAlignment.Near;
			ObjectFont.LineAlignment = StringAlignment.Near;
			this.ObjectFont.TextBrush.Color = TLColors.color_minTLDarkBlue;
			this.DataFormat = "f"+decimalPlacesValue;
			this.ObjectFont.TextFont = new Font("Verdana", 7);
			this.CanMove = false;
		}
	}

	public class SubMinorTradingLevel : SingleLineObject {

		public double pointValue = 0;

		public int decimalPlacesValue = 0;

		public SubMinorTradingLevel() {}

		public SubMinorTradingLevel(double point) : this(point, 2) {}

		/// <summary>
		/// The chained constructor stores the price and precision first, then this body applies the
		/// given dash and colour to the pen and the label brush.
		/// </summary>
		public SubMinorTradingLevel(double point, int decimalPlaces, System.Drawing.Drawing2D.DashStyle ds, Color col) : this(point, decimalPlaces) {
			LinePen.DashStyle = ds;
			LinePen.Color = col;
			ObjectFont.TextBrush.Color = col;
		}

		public SubMinorTradingLevel(double point, int decimalPlaces) {
			pointValue = point;
			decimalPlacesValue = decimalPlaces;
		}

		/// <summary>
		/// A dotted width-1 line with a 6-point label, the smallest font of the five tiers.
		/// </summary>
		public void SubMinorTradingLevelRun() {
			LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			ControlPoints[0].Y = pointValue;
			LinePen.Width = 1;
			LinePen.Color = TLColors.color_subMinTLLightBlue;

			ObjectFont.Alignment = StringAlignment.Near;
			ObjectFont.LineAlignment = StringAlignment.Near;
			this.ObjectFont.TextBrush.Color = TLColors.color_subMinTLLightBlue;
			this.DataFormat = "f"+decimalPlacesValue;
			this.ObjectFont.TextFont = new Font("Verdana", 6);
			this.CanMove = false;
		}
	}
}
