/*
 * Sorts the rows of a two-column double array in place by column 0 or 1, ascending or descending.
 * It sorts an array of row indices with a comparer that reads the key column, then rewrites both
 * columns from saved copies in that order, so each row's pair stays together.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace FTSCommon
{
    public class RectangularArraySorter
    {
        class RectangularComparer : IComparer
        {
            double[,] m_arrayToSort;
            int m_columnToSortBy;
            bool m_increasing;

            #region Construction
            public RectangularComparer( double[,] theArray, int columnToSortBy, bool increasingOrder )
            {
                m_arrayToSort = theArray;
                m_columnToSortBy = columnToSortBy;
                m_increasing = increasingOrder;
            }
            #endregion

            #region IComparer implementation
            /// <summary>
            /// The arguments are boxed row indices, not values; descending order comes from
            /// swapping which row is compared first.
            /// </summary>
            public int Compare( object x, object y )
            {
                int index1 = (int)x;
                int index2 = (int)y;

                if( m_increasing )
                {
                    return m_arrayToSort[ index1, m_columnToSortBy ].CompareTo( m_arrayToSort[ index2, m_columnToSortBy ] );
                }
                else
                {
                    return m_arrayToSort[ index2, m_columnToSortBy ].CompareTo( m_arrayToSort[ index1, m_columnToSortBy ] );
                }
            }
            #endregion
        }

        #region Data
        double[ , ] m_arrayToSort;
        int m_columnToSortBy;
        /// <summary>
        /// Without setter calls the defaults are column 0 and descending order, since m_increasing
        /// starts false.
        /// </summary>
        bool m_increasing;
        #endregion

        #region Construction
        public RectangularArraySorter( double[ , ] arrayToSort )
        {
            m_arrayToSort = arrayToSort;
        }
        #endregion

        #region Methods

        public void SetColumnToSortBy( int col )
        {
            // Only columns 0 and 1 can be keys because DoSort moves only those two columns.
            if( col < 0 || col > 1 )
            {
                throw new ArgumentOutOfRangeException( "RectangularArraySorter can only sort by column 0 or 1." );
            }

            m_columnToSortBy = col;
        }

        public void SetToIncreasingOrder( bool increasingOrder )
        {
            m_increasing = increasingOrder;
        }

        public void DoSort()
        {
            int i;

            int[] indices = new int[m_arrayToSort.GetLength( 0 )];
            // The copies are needed because rows are overwritten during write-back; reading from
            // the live array would pick up values already moved.
            double[] column1 = new double[m_arrayToSort.GetLength( 0 )];
            double[] column2 = new double[m_arrayToSort.GetLength( 0 )];

            for( i = 0; i < m_arrayToSort.GetLength( 0 ); i++ )
            {
                indices[ i ] = i;
                column1[ i ] = m_arrayToSort[ i, 0 ];
                column2[ i ] = m_arrayToSort[ i, 1 ];

            }

            RectangularComparer comparer = new RectangularComparer( m_arrayToSort, m_columnToSortBy, m_increasing );

            // Example: column 0 holding 3, 1, 2 sorted ascending gives indices 1, 2, 0. Array.Sort
            // is not stable, so rows with equal keys may change their relative order.
            Array.Sort( indices, comparer );

            // Columns beyond 1 are left where they were.
            for( i = 0; i < m_arrayToSort.GetLength( 0 ); i++ )
            {
                m_arrayToSort[ i, 0 ] = column1[ indices[ i ] ];
                m_arrayToSort[ i, 1 ] = column2[ indices[ i ] ];
            }
        }

        #endregion
    }
}
