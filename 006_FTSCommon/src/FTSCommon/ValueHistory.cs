/*
 * Keeps paired histories of measured values and their errors and reports the mean of each.
 * AppendValue adds to both lists together, which keeps entry n of values paired with entry n of
 * errors. RebuildList keeps only the newest entries, and GetAverageValue and GetAverageError
 * average whatever remains.
 */
using System.Collections.Generic;

namespace FTSCommon
{
    public class ValueHistory
    {
        public System.Collections.Generic.LinkedList<double> values;
        public System.Collections.Generic.LinkedList<double> errors;
        public ValueHistory(){
            values = new System.Collections.Generic.LinkedList<double>();
            errors = new System.Collections.Generic.LinkedList<double>();
        }
        public void AppendValue(double newValue, double newError)
        {
            values.AddLast(newValue);
            errors.AddLast(newError);
        }
        /// <summary>
        /// Keeps the newest newNumberOfElements pairs in their original order by taking them from
        /// the tail and inserting each at the head. For example, values 1,2,3,4 with 2 become 3,4.
        /// Zero empties both lists. The lists must already hold at least that many entries, because
        /// Last is read without a check.
        /// </summary>
        public void RebuildList(uint newNumberOfElements) 
        {
            System.Collections.Generic.LinkedList<double> trimmedValues = new System.Collections.Generic.LinkedList<double>();
            System.Collections.Generic.LinkedList<double> trimmedErrors = new System.Collections.Generic.LinkedList<double>();
            if (0 < newNumberOfElements)
            {
                uint k = newNumberOfElements;
                do
                {
                    double currentValue = values.Last.Value;
                    double currentError = errors.Last.Value;
                    trimmedValues.AddFirst(currentValue);
                    trimmedErrors.AddFirst(currentError);
                    values.RemoveLast();
                    errors.RemoveLast();
                } while (--k > 0);
            }
            values = trimmedValues;
            errors = trimmedErrors;
        }

        public double GetAverageValue()
        {
            return GetAverage(values);
        }

        public double GetAverageError()
        {
            return GetAverage(errors);
        }
        /// <summary>
        /// averageValue counts the elements rather than holding an average, so 2,4,6 gives 12 / 3 =
        /// 4. A null or empty list returns 0 instead of dividing by zero.
        /// </summary>
        private double GetAverage(System.Collections.Generic.LinkedList<double> list)
        {
            if (list != null && list.Count > 0)
            {
                double totalValue = 0, averageValue = 0;
                System.Collections.Generic.LinkedList<double>.Enumerator anEnumerator = list.GetEnumerator();
                if (anEnumerator.MoveNext())
                {
                    do
                    {
                        totalValue += anEnumerator.Current;
                        averageValue += 1;
                    } while (anEnumerator.MoveNext());
                }
                return totalValue / averageValue;
            }
            return 0;
        }
    }
}
