/*
 * Keeps a resizable list of display colors, one per trace, with the count in m_traceNum. The
 * constructor, SetTo and the Number setter keep the color array's length equal to that count, and
 * the indexer rejects any index at or beyond it. Serialize writes a TraceNum element followed by
 * one Trace element per index, each holding an ARGB color. DeSerialize applies the count first
 * through Number, so the array is resized before any colors from in-range Trace entries are
 * stored.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;

using System.Diagnostics;
using System.Windows.Forms;



namespace FTSCommon
{
    /// <summary>
    /// Storage of the display color of each trace, alongside the number of traces.
    /// </summary>
    public class TraceSettings : UserSettingsElement
    {
        /// <summary>
        /// Must always have exactly m_traceNum entries, because the indexer checks against the
        /// count but then indexes this array.
        /// </summary>
        private Color[] m_traceColors;
        private uint    m_traceNum;

        protected void SetTo(TraceSettings other)
        {
            // A new array sized to other's count means the two instances never share color
            // storage; other must not be null.
            this.m_traceColors = new System.Drawing.Color[other.m_traceNum];
            for (uint traceIndex = 0; traceIndex < other.m_traceNum; ++traceIndex)
            {
                this.m_traceColors[traceIndex] = other.m_traceColors[traceIndex];
            }
            this.m_traceNum = other.m_traceNum;

        }
        
        public TraceSettings()
            : base()
        {
            // Starts with four traces, each colored by GetDefaultTraceColor for its index.
            this.m_traceColors = new System.Drawing.Color[ 4 ];
            this.m_traceNum    = 4;
            
            //Set each trace color to a default
            for(int traceIndex = 0; traceIndex < this.m_traceNum; ++traceIndex)
            {
                this.m_traceColors[ traceIndex ]     = FTSCommon.UserSettings.GetDefaultTraceColor( (UInt32)traceIndex );
            }
        }
        
        public virtual object Clone()
        {
            TraceSettings graphSettings = new TraceSettings();
            graphSettings.SetTo(this);
            
            return graphSettings;
        }
        
        public virtual string SerializedName()
        {
            return "Traces";
        }
        
        public virtual XElement Serialize()
        {
            XElement me = new XElement( this.SerializedName() );
            
            // Walking backwards with AddFirst leaves the entries in ascending order, and TraceNum
            // is prepended last so it ends up first. For three traces the order is TraceNum, then
            // Trace entries 0, 1 and 2.
            for(int traceIndex = (int)this.m_traceNum-1; traceIndex>=0; --traceIndex)
            {
                XElement traceColorEntry = new XElement("Trace");
                traceColorEntry.SetAttributeValue( "Index", traceIndex.ToString("D", System.Globalization.CultureInfo.InvariantCulture) );
                int rgbInt = this.m_traceColors[ traceIndex ].ToArgb();
                traceColorEntry.Add( new XElement("Color", rgbInt.ToString("D", System.Globalization.CultureInfo.InvariantCulture)) );
                
                me.AddFirst(traceColorEntry);
            }
            
            uint traceNum = this.m_traceNum;
            me.AddFirst( new XElement("TraceNum", traceNum.ToString("D", System.Globalization.CultureInfo.InvariantCulture)) );

            return me;
        }
        
        public virtual void DeSerialize(XElement serialization)
        {
            if (null != serialization)
            {
                XElementParser parser = new XElementParser( serialization );

                //Handle the trace number
                uint traceNum = 4;
                // If TraceNum is missing, the count stays as it was; the initial 4 only serves the
                // ref call.
                if( parser.TryGetUInt32Element("TraceNum", ref traceNum) )
                {
                    this.Number = traceNum;
                }
                
                //Now look for the colors
                var traceXmlArray = serialization.Elements("Trace");
                foreach(var traceXml in traceXmlArray)
                {
                    if( null != traceXml.Attribute("Index") )
                    {
                        uint traceIndex = 0;
                        if( UInt32.TryParse( traceXml.Attribute("Index").Value.ToString(), out traceIndex ) )
                        {
                            // Entries with an index at or beyond the count are skipped. Traces
                            // with no entry keep their current color, and for a repeated index the
                            // last entry wins.
                            if( traceIndex < this.m_traceNum )
                            {
                                XElementParser traceParser = new XElementParser(traceXml);

                                Color color = new Color();
                                if(traceParser.TryGetColor( "Color", ref color) )
                                {
                                    this[ traceIndex ] = color;
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Resizing keeps the leading colors and gives new slots their defaults. Going from 4 to 6
        /// keeps 0..3 and adds defaults for 4 and 5; going from 4 to 2 keeps 0 and 1. Setting the
        /// current value changes nothing.
        /// </summary>
        public uint Number
        {
            get { return this.m_traceNum; }
            set
            {
                if( value != this.m_traceNum )
                {
                    this.m_traceNum = value;
                    
                    Color[] traceColors = new Color[value];
                    //COpy over elements
                    for(int j = 0; j < Math.Min( traceColors.Length, this.m_traceColors.Length);  ++j )
                    {
                        traceColors[j] = this.m_traceColors[j];
                    }
                    
                    //Fill in any elements not yet initialized
                    for(int j = Math.Min( traceColors.Length, this.m_traceColors.Length);  
                        j < traceColors.Length; 
                        ++j )
                    {
                        traceColors[j] = FTSCommon.UserSettings.GetDefaultTraceColor((uint)j);
                    }
                    
                    this.m_traceColors = traceColors;
                }
            }
        }
        
        /// <summary>
        /// IndexerName makes the indexer appear in metadata as Color instead of Item.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Color")]
        public Color this[uint index]
        {
            get
            {
                if( index >= this.m_traceNum )
                {
                    throw new ArgumentOutOfRangeException("Attempted to retrieve the color of trace number '" + index                               + "' but only " + 
                                                                                                                                    this.m_traceNum + " traces are defined.");
                }
                return this.m_traceColors[index];
            }
            
            set
            {
                if( index >= this.m_traceNum )
                {
                    throw new ArgumentOutOfRangeException("Attempted to set the color of trace number '" + index                               + "' but only " + 
                                                                                                                                    this.m_traceNum + " traces are defined.");
                }
                this.m_traceColors[index] = value;
            }
        }


        /// <summary>
        /// Copies A_0 into this, replacing the color array, and returns this for chaining.
        /// </summary>
        public TraceSettings op_Assign(TraceSettings A_0)
        {
            this.SetTo(A_0);
            return this;
        }
    }
}
