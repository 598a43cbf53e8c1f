/*
 * Wraps one XElement and reads typed values from its direct children by element name. Each TryGet
 * method returns false and leaves the ref argument unchanged when the child is missing, so a
 * caller can preload a default value. When the child is present, its text is parsed and written to
 * the argument. Malformed or out-of-range text makes the Parse call throw rather than return
 * false. Numbers are parsed with invariant format info, so a '.' decimal separator is expected
 * whatever the current culture is.
 */
using System;
using System.Xml.Linq;
using System.Runtime.InteropServices;

namespace FTSCommon
{
	public class XElementParser
	{
		/// <summary>
		/// A null config is accepted by the constructor, but every TryGet call then dereferences
		/// it.
		/// </summary>
		private XElement m_config;

		public XElementParser(XElement config)
		{
			m_config = config;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool TryGetInt32Element(string elementName, ref int elementValue)
		{
			XElement element = m_config.Element(elementName);
			if (null != element)
			{
				// Text outside the Int32 range throws OverflowException.
				elementValue = Int32.Parse(element.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
				return true;
			}
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool TryGetUInt32Element(string elementName, ref UInt32 elementValue)
		{
			XElement element = m_config.Element(elementName);
			if (null != element)
			{
				elementValue = UInt32.Parse(element.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
				return true;
			}
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool TryGetUInt16Element(string elementName, ref UInt16 elementValue)
		{
			XElement element = m_config.Element(elementName);
			if (null != element)
			{
				elementValue = UInt16.Parse(element.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
				return true;
			}
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool TryGetBooleanElement(string elementName, ref bool elementValue)
		{
			XElement element = m_config.Element(elementName);
			if (null != element)
			{
				// Boolean.Parse accepts "true" or "false" in any letter case and throws on
				// anything else, such as "1".
				elementValue = Boolean.Parse(element.Value);
				return true;
			}
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool TryGetFloatElement(string elementName, ref double elementValue)
		{
			XElement element = m_config.Element(elementName);
			if (null != element)
			{
				elementValue = double.Parse(element.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
				return true;
			}
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool TryGetFloatElement(string elementName, ref float elementValue)
		{
			XElement element = m_config.Element(elementName);
			if (null != element)
			{
				elementValue = float.Parse(element.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
				return true;
			}
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool TryGetAxisScalingElement(string elementName, ref AXIS_SCALING elementValue)
		{
			XElement element = m_config.Element(elementName);
			if (null != element)
			{
				// "log" in any letter case gives LOG; any other text, including empty text, gives
				// LIN.
				elementValue = (element.Value.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Equals("LOG")) ?
								AXIS_SCALING.LOG : AXIS_SCALING.LIN;
				return true;
			}
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool TryGetColor(string elementName, ref System.Drawing.Color elementValue)
		{
			XElement element = m_config.Element(elementName);
			if (null != element)
			{
				// The integer is read as a packed ARGB value; for example, -16777216 (0xFF000000)
				// is opaque black.
				System.Drawing.Color col = System.Drawing.Color.FromArgb(Int32.Parse(element.Value, System.Globalization.NumberFormatInfo.InvariantInfo));
				elementValue = col;
				return true;
			}
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool TryGetRectangle(string elementName, ref System.Drawing.RectangleF elementValue)
		{
			XElement element = m_config.Element(elementName);
			if (null != element)
			{
				double x, y, w, h;
				XElement ixMin = element.Element("XMin");
				XElement iyMin = element.Element("YMin");
				XElement ixMax = element.Element("XMax");
				XElement iyMax = element.Element("YMax");
				// All four bounds must be present. If any is missing, the method returns false and
				// the rectangle is left unchanged.
				if (null != ixMin && null != iyMin && null != ixMax && null != iyMax)
				{
					x = double.Parse(ixMin.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
					y = double.Parse(iyMin.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
					// Width and height are derived as max minus min. For example, XMin 10 and XMax
					// 25 give a width of 15, while reversed bounds give a negative size.
					w = double.Parse(ixMax.Value, System.Globalization.NumberFormatInfo.InvariantInfo) - x;
					h = double.Parse(iyMax.Value, System.Globalization.NumberFormatInfo.InvariantInfo) - y;
					elementValue.Location = new System.Drawing.PointF((float)x, (float)y);
					elementValue.Size = new System.Drawing.SizeF((float)w, (float)h);

					return true;
				}
			}
			return false;
		}
	}
}
