/*
 * Base for the number formatting of an axis. It keeps the range, unit texts and division mode, and
 * turns them into a .NET numeric format string in m_formatStr, leaving the actual texts to
 * subclass methods. SetMinMax is the only setter that recomputes the format. It chooses
 * fixed-point digits from the span, or scientific notation for very large or very small bounds.
 * With prefixes on, values are rescaled to an SI prefix order in steps of three.
 */
using System;

namespace GraphAxes
{
    abstract class DisplayString
    {
        protected double m_graphMin;
        protected double m_graphMax;
        protected Boolean m_useIntegerDivision;
        protected Boolean m_useBooleanDivision;
        protected Boolean m_usePrefix;
        protected int m_prefixOrder;
        protected int m_inputPrefixOrder;
        protected int m_ptGridDensity;
        protected string m_formatStr;
        protected string m_axesDescription;
        protected string m_axesUnit;
        protected string m_diffUnit;

        public abstract string GetMinString();
        public abstract string GetMaxString();
        public abstract string GetDivString();
        public abstract string GetValueString(double value);
        public abstract string GetUnitString();

        /// <summary>
        /// m_formatStr is not set here, so it stays null until the first SetMinMax.
        /// </summary>
        public DisplayString()
        {
            m_graphMin = 0.0;
            m_graphMax = 10.0;
            m_usePrefix = false;
            m_axesDescription = m_axesUnit = "";
            m_useIntegerDivision = false;
            m_useBooleanDivision = false;
        }

        public virtual void SetMinMax(double graphMin, double graphMax)
        {
            m_graphMin = graphMin;
            m_graphMax = graphMax;

            UpdateFormatStr();
        }

        public virtual void SetDescription(string description)
        {
            m_axesDescription = description;
        }

        public virtual void SetUnit(string unit)
        {
            m_axesUnit = unit;
        }

        public virtual void SetDifferentialUnit(string unit)
        {
            m_diffUnit = unit;
        }

        public virtual void SetGridDensity(int gridDensity)
        {
            m_ptGridDensity = gridDensity;
        }

        /// <summary>
        /// Integer and boolean division are exclusive: setting either one true clears the other,
        /// while setting it false leaves the other unchanged.
        /// </summary>
        public Boolean IntegerDivision
        {
            get
            {
                return m_useIntegerDivision;
            }
            set
            {
                m_useIntegerDivision = value;
                if (value)
                {
                    m_useBooleanDivision = false;
                }
            }
        }

        public Boolean BooleanDivision
        {
            get
            {
                return m_useBooleanDivision;
            }
            set
            {
                m_useBooleanDivision = value;
                if (value)
                {
                    m_useIntegerDivision = false;
                }
            }
        }


        /// <summary>
        /// Takes floor(log10(|value/2|)) shifted by the input prefix order, moves it down to a
        /// multiple of three and clamps it to ±18. With input order 0, 5000 gives log10(2500) ≈
        /// 3.4, so 3; 50000 gives 4.4, floored to 4, then stepped down to 3.
        /// </summary>
        protected int GetPrefixOrder(double value)
        {
            int prefixOrder;
    
            prefixOrder = (int)Math.Floor(Math.Log10(Math.Abs(value / 2.0)) + m_inputPrefixOrder);

            // C# integer division truncates toward zero, so this remainder is negative for
            // negative orders and the loop still steps downward: -4 becomes -6, not -3.
            if ((prefixOrder - prefixOrder / 3 * 3) != 0)
            {
                do 
                {
                    prefixOrder--;
                }
                while((prefixOrder - prefixOrder / 3 * 3) != 0);
            }

            if(prefixOrder < -18)
            {
                prefixOrder = -18;
            }
            else
            {
                prefixOrder = Math.Min(prefixOrder, 18);
            }
    
            return prefixOrder;
        }


        public int GetPrefixOrder()
        {
            return m_prefixOrder;
        }


        public int GetInputPrefixOrder()
        {
            return m_inputPrefixOrder;
        }

        public Boolean DoesUsePrefix()
        {
            return m_usePrefix;
        }

        public string GetUnit()
        {
            return m_axesUnit;
        }

        public string GetDifferentialUnit()
        {
            return m_diffUnit;
        }



        protected void UpdateFormatStr()
        {
            double span, absValue;

            int nDigits;
            if(m_usePrefix)
            {
                // The order comes from the larger-magnitude bound. Both bounds are then rescaled
                // by 10^(input order - prefix order) before the digit count is taken from their
                // span.
                int prefixOrder = GetPrefixOrder(Math.Max(Math.Abs(m_graphMax), Math.Abs(m_graphMin)));

                m_prefixOrder = prefixOrder;
    
                float fMax = (float)(Math.Pow(10, m_inputPrefixOrder - prefixOrder) * m_graphMax);
                float fMin = (float)(Math.Pow(10, m_inputPrefixOrder - m_prefixOrder) * m_graphMin);

                nDigits = GetNDigits((double)fMax - (double)fMin);
    
                m_formatStr = string.Format("F{0:D0}", nDigits);
            }
            else
            {
                m_prefixOrder = 0;
                // Without prefixes, scientific notation is used when either bound exceeds 100000
                // in magnitude or both are below 0.00001; otherwise fixed-point digits follow the
                // span.
                if (!(Math.Abs(m_graphMax) > 100000.0) && !(Math.Abs(m_graphMin) > 100000.0))
                {
                    if (Math.Abs(m_graphMax) < 0.00001 && Math.Abs(m_graphMin) < 0.00001)
                    {
                        span = m_graphMax - m_graphMin;
                        // Scientific precision is 0 digits for integer division, 4 for a non-zero
                        // span up to 100, and 2 otherwise, the same rule as
                        // GetNDigits_ScientificFormat.
                        if (m_useIntegerDivision)
                        {
                            nDigits = 0;
                        }
                        else if (span != 0.0 && !(Math.Abs(span) > 100.0))
                        {
                            nDigits = 4;
                        }
                        else
                        {
                            nDigits = 2;
                        }
                        m_formatStr = string.Format("E{0:D0}", nDigits);
                    }
                    else
                    {
                        nDigits = GetNDigits(m_graphMax - m_graphMin);
                        m_formatStr = string.Format("F{0:D0}", nDigits);
                    }
                }
                else
                {
                    absValue = m_graphMax - m_graphMin;
                    if (m_useIntegerDivision)
                    {
                        nDigits = 0;
                    }
                    else if (absValue != 0.0 && !(Math.Abs(absValue) > 100.0))
                    {
                        nDigits = 4;
                    }
                    else
                    {
                        nDigits = 2;
                    }

                    m_formatStr = string.Format("E{0:D0}", nDigits);
                }
            }
        }

        /// <summary>
        /// Fixed-point digits show about three significant figures of the span: 0.5 gives 2 -
        /// floor(-0.30) = 3, 50 gives 2 - 1 = 1, 100 or more gives 0, and zero gives 2.
        /// </summary>
        protected int GetNDigits(double value)
        {
            int nDigits;

            if (m_useIntegerDivision)
            {
                return 0;
            }

            if (value == 0.0)
            {
                return 2;
            }

            if (Math.Abs(value) >= 100.0)
            {
                nDigits = 0;
            }
            else
            {
                nDigits = 2 - (int)Math.Floor(Math.Log10(Math.Abs(value)));
            }

            return nDigits;
        }

        protected int GetNDigits_ScientificFormat(double value)
        {
            if (m_useIntegerDivision)
            {
                return 0;
            }

            if (value == 0.0)
            {
                return 2;
            }

            if (!(Math.Abs(value) > 100.0))
            {
                return 4;
            }

            return 2;
        }


        /// <summary>
        /// Maps an order that is a multiple of three from -18 to 18 to its SI prefix letter; order
        /// 0 and any other value return a single space.
        /// </summary>
        protected string GetUnitPrefix(int prefixOrder)
        {
            switch (prefixOrder + 18)
            {
            case 0:
                return "a";
            case 3:
                return "f";
            case 6:
                return "p";
            case 9:
                return "n";
            case 12:
                return "µ";
            case 15:
                return "m";
            case 21:
                return "k";
            case 24:
                return "M";
            case 27:
                return "G";
            case 30:
                return "T";
            case 33:
                return "P";
            case 36:
                return "E";
            }
            return " ";
        }

    }
}
