/*
 * Checks the DortaTo function trees and data sets. Trees of Gaussian, Lorentzian, polynomial and
 * operator nodes are evaluated at chosen x values and passed through XML with Serialize and
 * MathFunctionFactory.DeSerialize, and the result must match the source. Other tests check that
 * operators intersect the xMin/xMax support of their terms and that deserialization refuses
 * documents of the wrong kind. Array, min-max and index data sets must map indices to values and
 * back, and the running statistics must skip NaN and infinity.
 */
using System;
using System.Linq;
using DortaTo;
using NUnit.Framework;

namespace FTS.Tests
{
    public class DortaToTests
    {
        /// <summary>
        /// Writes the function to XML and rebuilds it through the factory, which picks the node
        /// class from the document's Type attribute; an unknown Type makes it throw.
        /// </summary>
        static MathFunction RoundTrip(MathFunction f)
        {
            return new MathFunctionFactory().DeSerialize(f.Serialize());
        }

        [Test]
        public void TreeEvaluatesAndReadsBackFromXml()
        {
            var f = new Addition(new Gaussian(2, 5, 1, 0.5), new Multiplication(new Scalar(2), new X()));
            // At x = 5 the Gaussian gives its peak 2 plus offset 0.5, which is 2.5, and 2·5 adds
            // 10, so the sum is 12.5.
            Assert.AreEqual(12.5, f.GetValueAt(5), 1e-12);
            var g = RoundTrip(f);
            Assert.AreEqual(f.ToString(), g.ToString());
            Assert.AreEqual(f.GetValueAt(4.3), g.GetValueAt(4.3), 1e-12);
        }

        [Test]
        public void EveryFunctionKindRoundTripsThroughXml()
        {
            MathFunction two = new Scalar(2), x = new X();
            // Holds one instance of each node kind. The Gaussian has an explicit support, so the
            // xMin/xMax checks below see a limited range and not only the defaults.
            var all = new MathFunction[]
            {
                new Gaussian(2, 5, 1, 0.5) { xMin = 0, xMax = 10 }, new Lorentzian(3, 1, 2, 0.1),
                new Polynomial(2, new double[] { 1, 2, 3 }), two, x,
                new Sqrt(x), new Log10(x), new LogX(x, two), new Ln(x), new Pow10(x), new Exp(x),
                new Addition(x, two), new Subtraction(x, two), new Multiplication(x, two), new Division(x, two),
                new PowerOf(x, two), new Min(x, two), new Max(x, two),
            };
            foreach (var f in all)
            {
                var g = RoundTrip(f);
                Assert.AreEqual(f.GetType(), g.GetType());
                // Three sample points per function; f.Name() labels the failing kind in the
                // assertion message.
                foreach (double at in new[] { 0.5, 3, 7 })
                    Assert.AreEqual(f.GetValueAt(at), g.GetValueAt(at), 1e-12, f.Name());
                Assert.AreEqual(f.xMin, g.xMin);
                Assert.AreEqual(f.xMax, g.xMax);
            }
        }

        [Test]
        public void ParametricFunctionsFollowTheirShapeAndSupport()
        {
            var gauss = new Gaussian(2, 5, 1, 0.5) { xMin = 0, xMax = 10 };
            Assert.AreEqual(2.5, gauss.GetValueAt(5), 1e-12);
            // At x = 6, one width from the centre 5, the value is 2·e^(-1/2) plus the offset 0.5.
            Assert.AreEqual(2 * Math.Exp(-0.5) + 0.5, gauss.GetValueAt(6), 1e-12);
            // x = 11 lies outside xMax = 10, so the value is 0 and not the offset.
            Assert.AreEqual(0, gauss.GetValueAt(11));
            var lorentz = new Lorentzian(4, 1, 2, 0);
            Assert.AreEqual(2, lorentz.GetValueAt(2), 1e-12, "half height at centre + FWHM/2");
            StringAssert.StartsWith("Lorentz(", lorentz.ToString());
            // A copy reads x through the same input filter: 2/2 is the centre.
            lorentz.InputFilter = new Division(new Scalar(2), new X());
            // The input filter maps x = 2 to 2/2 = 1, which is the centre, so the full height 4
            // shows that the clone kept the filter. Without it, x = 2 would give the half height
            // 2.
            Assert.AreEqual(4, lorentz.Clone().GetValueAt(2), 1e-12);
            // Degree 2 with coefficients 1, 2, 3 in ascending powers gives 1 + 2·2 + 3·4 = 17 at x
            // = 2.
            Assert.AreEqual(17, new Polynomial(2, new double[] { 1, 2, 3 }).GetValueAt(2), 1e-12);
            var clone = (Polynomial)new Polynomial(1, new double[] { 1, 1 }).Clone();
            clone.coefficients[1] = 5;
            // After the write the clone's coefficients are 1 and 5, so at x = 1 it gives 1 + 5·1 =
            // 6.
            Assert.AreEqual(6, clone.GetValueAt(1));
        }

        [Test]
        public void OperatorsIntersectTheSupportOfTheirTerms()
        {
            var f = new Addition(new Gaussian(1, 0, 1, 0) { xMin = -2, xMax = 4 }, new Scalar(1) { xMin = 0, xMax = 9 });
            // The supports are [-2, 4] and [0, 9], and their intersection is [0, 4].
            Assert.AreEqual(0, f.xMin);
            Assert.AreEqual(4, f.xMax);
            // Scalars print with two decimals and each operand of an infix operator is put in
            // parentheses.
            Assert.AreEqual("Min((2.00)+(X), X)", new Min(new Addition(new Scalar(2), new X()), new X()).ToString());
        }

        [Test]
        public void DocumentsOfAnotherKindOrWithoutParametersAreRefused()
        {
            var doc = new Gaussian(1, 2, 3, 4).Serialize();
            // A Lorentzian refuses a document that was written by a Gaussian.
            Assert.Throws<ArgumentException>(() => new Lorentzian().DeSerialize(doc));
            doc.SetAttributeValue("Type", "Unknown");
            Assert.Throws<ArgumentException>(() => new MathFunctionFactory().DeSerialize(doc));
            var poly = new Polynomial(2, new double[] { 1, 2, 3 }).Serialize();
            // With the last Parameter element gone, a degree-2 polynomial has only two of its
            // three coefficients and must be refused.
            poly.Elements("Parameter").Last().Remove();
            Assert.Throws<ArgumentException>(() => new Polynomial().DeSerialize(poly));
        }

        [Test]
        public unsafe void ArrayDataSetsMapIndicesToValuesAndBack()
        {
            float[] v = { 1, 2, 4, 8 };
            fixed (float* p = v)
            {
                DataSet set = new DataSet_FloatArray(p, 4);
                // Index 1.5 lies halfway between the values 2 and 4, so linear interpolation gives
                // 3.
                Assert.AreEqual(3, set.GetAt(1.5), 1e-6);
                Assert.AreEqual(8, set.GetMaxValue());
                // The value 6 lies halfway between 4 at index 2 and 8 at index 3, which gives 2.5.
                Assert.AreEqual(2.5, set.TryGetIndexAtValue(6), 1e-6);
                // TryGetIndexAtValue clamps a value above the maximum to the last index, 3.
                // GetIndexAtValue throws instead for 0.5, which is below the first value.
                Assert.AreEqual(3, set.TryGetIndexAtValue(100));
                Assert.Throws<ArgumentOutOfRangeException>(() => set.GetIndexAtValue(0.5));
            }
            // Eleven points from 0 to 10 have a step of 1, so index and value coincide.
            DataSet minMax = new DataSet_MinMax(0, 10, 11);
            Assert.AreEqual(3, minMax.GetAt(3.0));
            Assert.AreEqual(5, minMax.GetIndexAtValue(5));
            // The index set of length 10 runs from 0 to 9.
            Assert.AreEqual(9, new DataSet_Index(10).GetMaxValue());
        }

        [Test]
        public void RunningMeanAndVarianceSkipInvalidValues()
        {
            var s = new IncrementalMeanAndVariance();
            foreach (var v in new[] { 1, double.NaN, 3, double.PositiveInfinity })
                s.UpdateMeanAndVariance(v);
            // NaN and +∞ are skipped, so only 1 and 3 count. Their mean is 2 and their sample
            // variance is ((1-2)² + (3-2)²)/(2-1) = 2.
            Assert.AreEqual(2, s.GetMean());
            Assert.AreEqual(2, s.GetVariance());
            Assert.AreEqual(2u, s.Length());
            // Length counts the two accepted values, while UpdateNum counts all four calls.
            Assert.AreEqual(4u, s.UpdateNum());
        }
    }
}
