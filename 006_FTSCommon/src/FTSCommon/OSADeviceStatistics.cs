/*
 * Provides two small helpers. TypeInformation reports whether a CLR type is one of seven integer
 * types or bool, which the disk writers use to choose number formatting. OSADeviceStatistics is a
 * plain holder of public counters and totals, all starting at zero.
 */
using System;
using System.Collections.Generic;


using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FTSCommon
{
    // ---------------------------------------------------------------- //
    public class TypeInformation
    {
        /// <summary>
        /// Fixed set of seven types, so char, sbyte and nullable integers give false from
        /// IsIntegerType.
        /// </summary>
        private HashSet<Type> m_IntegerTypes;

        // ---------------------------------------------------------------- //
        public TypeInformation()
        {
            m_IntegerTypes = new HashSet<Type>();
            m_IntegerTypes.Add(typeof(int));
            m_IntegerTypes.Add(typeof(uint));
            m_IntegerTypes.Add(typeof(long));
            m_IntegerTypes.Add(typeof(ulong));
            m_IntegerTypes.Add(typeof(short));
            m_IntegerTypes.Add(typeof(ushort));
            m_IntegerTypes.Add(typeof(byte));
        }

        // ---------------------------------------------------------------- //
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsIntegerType(Type type)
        {
            return m_IntegerTypes.Contains(type);
        }

        // ---------------------------------------------------------------- //
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsBooleanType(Type type)
        {
            // Exact type match only, so a nullable bool gives false.
            return type == typeof(bool);
        }
    }

    public class OSADeviceStatistics
    {
        public uint totalTimeoutNum;
        public uint consecutiveTimeoutNum;

        public uint totalInterferogramsAcquired;
        public double totalInterferogramAcquisitionTime_s;
        public double totalDataAcquired_MBytes;

        /// <summary>
        /// Every counter and total starts at zero.
        /// </summary>
        public OSADeviceStatistics()
        {
            this.totalTimeoutNum = 0;
            this.consecutiveTimeoutNum = 0;
            this.totalInterferogramsAcquired = 0;
            this.totalInterferogramAcquisitionTime_s = 0.0;
            this.totalDataAcquired_MBytes = 0.0;
        }
    }
}
