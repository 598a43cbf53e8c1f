/*
 * Unit tests for SpectrumManagement, which allocates, resizes and frees unmanaged spectrum_t
 * buffers with an optional x array. Most tests read one of its allocation or deletion counters
 * after setup, perform a single operation, and then assert that the counter moved by exactly one
 * or not at all. Because only the difference is checked, the result does not depend on spectra
 * left by other tests. Other tests check the debug data written past the y and x arrays, the
 * mapping between index and x value, and that each entry point rejects a null spectrum. Every test
 * frees what it allocates, either directly or through an ASSERT_ helper.
 */
using System;

using System.Runtime.InteropServices;

using FTSCommon;
using NUnit.Framework;
namespace UnitTests
{
    [TestFixture]
    public partial class TEST_SpectrumManagement
    {
        /// <summary>
        /// Each Call...WithNull wrapper takes no arguments and returns void, so it fits NUnit's
        /// TestDelegate. The null literal converts to a null spectrum_t* pointer.
        /// </summary>
        unsafe void CallAddXArrayToSpectrumWithNull()
        {
            SpectrumManagement.AddXArrayToSpectrum(null);
        }
        unsafe void CallDeleteSpectrumWithNull()
        {
            SpectrumManagement.DeleteSpectrum(null);
        }
        unsafe void CallResizeSpectrumWithNull()
        {
            // Only the spectrum argument is null; 1024 and false are ordinary values, so the
            // exception has to come from the null check.
            SpectrumManagement.ResizeSpectrum(null, 1024, false);
        }
        unsafe void CallGetIndexAtXWithNull()
        {
            SpectrumManagement.GetIndexAtX(null, 1.0);
        }
        unsafe void CallGetXAtFloatXWithNull()
        {
            SpectrumManagement.GetXAt(null,1.0);
        }
        /// <summary>
        /// The int literal 1 selects the integer-index overload, whereas 1.0 above selects the
        /// floating one.
        /// </summary>
        unsafe void CallGetXAtIntXWithNull()
        {
            SpectrumManagement.GetXAt(null,1);
        }
        unsafe void CallGetYAtIndexWithNull()
        {
            SpectrumManagement.GetYAtIndex(null, 1);
        }
        /// <summary>
        /// Takes ownership of spec and deletes it after asserting, so callers must not delete it
        /// again. useFloat picks the overload: false passes index as an int, true casts it to
        /// float. The 1e-9 tolerance is far below float spacing near these values, so the
        /// comparison is effectively exact.
        /// </summary>
        unsafe protected void ASSERT_GetXAt_ReturnsExpected(spectrum_t* spec, [MarshalAs(UnmanagedType.U1)]bool useFloat, float expectedValue, int index)
        {
            if (!useFloat)
            {
                Assert.AreEqual(expectedValue, SpectrumManagement.GetXAt(spec, index), 1e-9f);
            }
            else
            {
                Assert.AreEqual(expectedValue, SpectrumManagement.GetXAt(spec, (float)index), 1e-9f);
            }
            SpectrumManagement.DeleteSpectrum(spec);
        }
        /// <summary>
        /// Deletes spec after the check, the same way the GetXAt helper does.
        /// </summary>
        unsafe protected void ASSERT_GetIndexAtX_ReturnsExpected(spectrum_t* spec, float expectedIndex, float XValue)
        {
            Assert.AreEqual(expectedIndex, SpectrumManagement.GetIndexAtX(spec, XValue), 1e-9f);
            SpectrumManagement.DeleteSpectrum(spec);
        }
        /// <summary>
        /// No shared setup is needed; each test allocates and frees its own spectrum.
        /// </summary>
        [SetUp]
        public void Init()
        {
        }
        /// <summary>
        ///  We are writing to memory around the allocated memory in the X-Array and the i-array, 
        /// We don't want to cause memory faults, however, because this isn't a managed language.  However,
        /// We want to make sure that if that unallocated memory could cause us undue grief, we are able to identify
        /// it and fix the leak.  By writing a standardized string to that address, it is much easier to find the point
        /// of failure later, and understand the reason we're failing
        /// </summary>
        [Test]
        unsafe public void AllocateOneSpectrum_NoX_SetsDebugDataAtEndOfI()
        {
            //Setup
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(2048, false);
            //Run
            ASSERT_SpectralData_ContainsDebugInfo(spec, 2048);
            //Tear Down
            SpectrumManagement.DeleteSpectrum(spec);
            //Do nothing else
        }
        /// <summary>
        /// Even with an x array requested, the debug data must still follow the y array just as in
        /// the no-x case.
        /// </summary>
        [Test]
        unsafe public void AllocateOneSpectrum_WidthX_SetsDebugDataAtEndOfI()
        {
            //Setup
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(2048, true);
            //Run
            ASSERT_SpectralData_ContainsDebugInfo(spec, 2048);
            //Tear Down
            SpectrumManagement.DeleteSpectrum(spec);
            //Do nothing else
        }
        /// <summary>
        /// The x array carries its own debug marker past element 2048.
        /// </summary>
        [Test]
        unsafe public void AllocateOneSpectrum_WidthX_SetsDebugDataAtEndOfX()
        {
            //Setup
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(2048, true);
            //Run
            ASSERT_XAxisData_ContainsDebugInfo(spec, 2048);
            //Tear Down
            SpectrumManagement.DeleteSpectrum(spec);
            //Do nothing else
        }

        /// <summary>
        /// The helper builds a spectrum whose x array is too small, so AddXArrayToSpectrum must
        /// discard it. The delete counter is read after setup so that only this discard is counted.
        /// </summary>
        [Test]
        unsafe public void AddXArrayToSpectrum_WithTooSmallPreAllocatedX_DeletesXArray()
        {
            //Setup
            spectrum_t* spec = AddXArrayToSpectrum_WithTooSmallPreAllocatedX();
            uint originalNumberDeleted = SpectrumManagement.GetNumberOfDeletedXArrays();
            //Work
            SpectrumManagement.AddXArrayToSpectrum(spec);
            //Assert
            Assert.AreEqual(originalNumberDeleted + 1, SpectrumManagement.GetNumberOfDeletedXArrays());
            //Tear Down
            SpectrumManagement.DeleteSpectrum(spec);
        }
        /// <summary>
        /// The replacement x array must raise the allocation count by exactly one.
        /// </summary>
        [Test]
        unsafe public void AddXArrayToSpectrum_WithTooSmallPreAllocatedX_AllocatesNewXArray()
        {
            //Setup
            spectrum_t* spec = AddXArrayToSpectrum_WithTooSmallPreAllocatedX();
            uint originalNumberAllocated = SpectrumManagement.GetNumberOfAllocatedXArrays();
            //Work
            SpectrumManagement.AddXArrayToSpectrum(spec);
            //Assert
            Assert.AreEqual(originalNumberAllocated + 1, SpectrumManagement.GetNumberOfAllocatedXArrays());
            //Tear Down
            SpectrumManagement.DeleteSpectrum(spec);
        }
        [Test]
        public void AddXArrayToSpectrum_NULLSpectrum_ThrowArgumentNullException()
        {
            // Assert.Throws fails if any other exception type is thrown, so a
            // NullReferenceException would not satisfy this test.
            Assert.Throws<ArgumentNullException>(new TestDelegate(CallAddXArrayToSpectrumWithNull));
        }
        [Test]
        public void DeleteSpectrum_NULLSpectrum_ThrowArgumentNullException()
        {
            Assert.Throws<ArgumentNullException>(new TestDelegate(CallDeleteSpectrumWithNull));
        }
        /// <summary>
        /// Reading the count before allocating isolates the single AllocateOneSpectrum call.
        /// </summary>
        [Test]
        unsafe public void GetNumberOfAllocatedSpectra_IncrementsOnAllocation()
        {
            //Setup, Assert
            uint originalAllocations = SpectrumManagement.GetNumberOfAllocatedSpectra();
            //Work
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(2048, false);
            //Asser
            Assert.AreEqual(originalAllocations + 1, SpectrumManagement.GetNumberOfAllocatedSpectra());
            //TearDown
            SpectrumManagement.DeleteSpectrum(spec);
        }
        /// <summary>
        /// Passing true allocates an x array as well, which the x-array counter must record.
        /// </summary>
        [Test]
        unsafe public void GetNumberOfAllocatedXArrays_IncrementsOnAllocationWidthX()
        {
            //Setup, Assert
            uint originalAllocations = SpectrumManagement.GetNumberOfAllocatedXArrays();
            //Work
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(2048, true);
            //Asser
            Assert.AreEqual(originalAllocations + 1, SpectrumManagement.GetNumberOfAllocatedXArrays());
            //TearDown
            SpectrumManagement.DeleteSpectrum(spec);
        }
        /// <summary>
        /// The count is read after allocation and before deletion, so only DeleteSpectrum can move
        /// it.
        /// </summary>
        [Test]
        unsafe public void GetNumberOfDeletedSpectra_IncrementsOnDeletionOfSpectrum()
        {
            //Setup
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(2048, true);
            uint originalDeleteCount = SpectrumManagement.GetNumberOfDeletedSpectra();
            //Work
            SpectrumManagement.DeleteSpectrum(spec);
            //Assert
            Assert.AreEqual(originalDeleteCount + 1, SpectrumManagement.GetNumberOfDeletedSpectra());
        }
        /// <summary>
        /// Deleting a spectrum that was allocated with x frees its x array too, raising the x-array
        /// deletion count by one.
        /// </summary>
        [Test]
        unsafe public void GetNumberOfDeletedXArrays_IncrementsOnDeletionOfSpectrumWithXArray()
        {
            //Setup
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(2048, true);
            uint originalDeleteCount = SpectrumManagement.GetNumberOfDeletedXArrays();
            //Work
            SpectrumManagement.DeleteSpectrum(spec);
            //Assert
            Assert.AreEqual(originalDeleteCount + 1, SpectrumManagement.GetNumberOfDeletedXArrays());
        }
        /// <summary>
        /// Growing from 2048 to 4096 must move the debug marker to the new end of the y array.
        /// </summary>
        [Test]
        unsafe public void ResizeSpectrum_NoX_SetsDebugDataAtEndOfI()
        {
            //Setup
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(2048, false);
            SpectrumManagement.ResizeSpectrum(spec, 4096, false);
            //Run
            ASSERT_SpectralData_ContainsDebugInfo(spec, 4096);
            //Tear Down
            SpectrumManagement.DeleteSpectrum(spec);
            //Do nothing else
        }
        /// <summary>
        /// The spectrum is allocated without x and then resized with true, so ResizeSpectrum must
        /// create the x array as well as grow the data.
        /// </summary>
        [Test]
        unsafe public void ResizeSpectrum_WidthX_SetsDebugDataAtEndOfI()
        {
            //Setup
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(2048, false);
            SpectrumManagement.ResizeSpectrum(spec, 4096, true);
            //Run
            ASSERT_SpectralData_ContainsDebugInfo(spec, 4096);
            //Tear Down
            SpectrumManagement.DeleteSpectrum(spec);
            //Do nothing else
        }
        /// <summary>
        /// Same setup as the previous test; here the newly created x array must end with the debug
        /// marker at 4096.
        /// </summary>
        [Test]
        unsafe public void ResizeSpectrum_WidthX_SetsDebugDataAtEndOfX()
        {
            //Setup
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(2048, false);
            SpectrumManagement.ResizeSpectrum(spec, 4096, true);
            //Run
            ASSERT_XAxisData_ContainsDebugInfo(spec, 4096);
            //Tear Down
            SpectrumManagement.DeleteSpectrum(spec);
            //Do nothing else
        }
        [Test]
        public void ResizeSpectrum_NULLSpectrum_ThrowArgumentNullException()
        {
            Assert.Throws<ArgumentNullException>(new TestDelegate(CallResizeSpectrumWithNull));
        }
        /// <summary>
        /// Resizing to the size already allocated, 2048, must reuse the buffer and leave the
        /// spectrum allocation count unchanged.
        /// </summary>
        [Test]
        unsafe public void ResizeSpectrum_NoX_AlreadyLargeEnough_NoAllocation()
        {
            //Setup
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(2048, false);
            uint originalAllocation = SpectrumManagement.GetNumberOfAllocatedSpectra();
            //Work
            SpectrumManagement.ResizeSpectrum(spec, 2048, false);
            //Assert
            Assert.AreEqual(originalAllocation, SpectrumManagement.GetNumberOfAllocatedSpectra());
            //Teardown
            SpectrumManagement.DeleteSpectrum(spec);
        }
        /// <summary>
        /// Both counters are read after allocation, so only an allocation inside ResizeSpectrum
        /// could change them.
        /// </summary>
        [Test]
        unsafe public void ResizeSpectrum_WidthX_AlreadyLargeEnough_NoAllocation()
        {
            //Setup
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(2048, true);
            uint originalAllocation = SpectrumManagement.GetNumberOfAllocatedSpectra();
            uint originalXAllocation = SpectrumManagement.GetNumberOfAllocatedXArrays();
            //Work
            SpectrumManagement.ResizeSpectrum(spec, 2048, true);
            //Assert
            Assert.AreEqual(originalAllocation, SpectrumManagement.GetNumberOfAllocatedSpectra());
            Assert.AreEqual(originalXAllocation, SpectrumManagement.GetNumberOfAllocatedXArrays());
            //Teardown
            SpectrumManagement.DeleteSpectrum(spec);
        }
        /// <summary>
        /// SetupSpectrumWithXArray(10, 110, 1025) spans x from 10 to 110 over indices 0..1024, and
        /// these expectations imply x = 10 + index * 100 / 1024. An index of -1 lies below the
        /// range and clamps to the first x, 10.
        /// </summary>
        [Test]
        unsafe public void GetXAt_Int_ArrayX_XSmallerThanMinX_ReturnMinX()
        {
            //Setup
            spectrum_t* spec = SetupSpectrumWithXArray(10, 110, 1025);
            //Assert
            ASSERT_GetXAt_ReturnsExpected(spec, false, 10, -1);
        }
        /// <summary>
        /// Index 1030 is past the last index, 1024, and clamps to 110.
        /// </summary>
        [Test]
        unsafe public void GetXAt_Int_ArrayX_XLargerThanMaxX_ReturnMaxX()
        {
            //Setup
            spectrum_t* spec = SetupSpectrumWithXArray(10, 110, 1025);
            //Assert
            ASSERT_GetXAt_ReturnsExpected(spec, false, 110, 1030);
        }
        /// <summary>
        /// Index 512 gives 10 + 512 * 100 / 1024 = 60.
        /// </summary>
        [Test]
        unsafe public void GetXAt_Int_ArrayX_MidPointX_ReturnMidPoint()
        {
            //Setup
            spectrum_t* spec = SetupSpectrumWithXArray(10, 110, 1025);
            //Work
            ASSERT_GetXAt_ReturnsExpected(spec, false, 60, 512);
        }
        [Test]
        public void GetXAt_Int_NULLSpectrum_ThrowArgumentNullException()
        {
            Assert.Throws<ArgumentNullException>(new TestDelegate(CallGetXAtIntXWithNull));
        }
        /// <summary>
        /// These repeat the int cases but pass the index as a float; -1 still clamps to 10.
        /// </summary>
        [Test]
        unsafe public void GetXAt_Float_ArrayX_XSmallerThanMinX_ReturnMinX()
        {
            //Setup
            spectrum_t* spec = SetupSpectrumWithXArray(10, 110, 1025);

            //Assert
            ASSERT_GetXAt_ReturnsExpected(spec, true, 10, -1);
        }
        [Test]
        unsafe public void GetXAt_Float_ArrayX_XLargerThanMaxX_ReturnMaxX()
        {
            //Setup
            spectrum_t* spec = SetupSpectrumWithXArray(10, 110, 1025);
            //Assert
            ASSERT_GetXAt_ReturnsExpected(spec, true, 110, 1030);
        }
        [Test]
        unsafe public void GetXAt_Float_ArrayX_MidPointX_ReturnMidPoint()
        {
            //Setup
            spectrum_t* spec = SetupSpectrumWithXArray(10, 110, 1025);
            //Work
            ASSERT_GetXAt_ReturnsExpected(spec, true, 60, 512);
        }
        [Test]
        public void GetXAt_Float_NULLSpectrum_ThrowArgumentNullException()
        {
            Assert.Throws<ArgumentNullException>(new TestDelegate(CallGetXAtFloatXWithNull));
        }
        /// <summary>
        /// x = 9.0 is below the first x, 10, so the index clamps to 0.
        /// </summary>
        [Test]
        unsafe public void GetIndexAtX_ArrayX_XSmallerThanMinX_ReturnZero()
        {
            //Setup
            spectrum_t* spec = SetupSpectrumWithXArray(10, 110, 1025);
            //Assert
            Assert.AreEqual(0, SpectrumManagement.GetIndexAtX(spec, 9.0), 1e-9f);
            SpectrumManagement.DeleteSpectrum(spec);
        }
        /// <summary>
        /// 120.0 exceeds the last x, 110, so the index clamps to length - 1 = 1024.
        /// </summary>
        [Test]
        unsafe public void GetIndexAtX_ArrayX_XLargerThanMaxX_ReturnLength_1()
        {
            //Setup
            spectrum_t* spec = SetupSpectrumWithXArray(10, 110, 1025);
            //Assert
            Assert.AreEqual(1024, SpectrumManagement.GetIndexAtX(spec, 120.0), 1e-9f);
            SpectrumManagement.DeleteSpectrum(spec);
        }
        /// <summary>
        /// This is the inverse of the midpoint case: (60 - 10) * 1024 / 100 = 512.
        /// </summary>
        [Test]
        unsafe public void GetIndexAtX_ArrayX_MidPointX_ReturnMidPoint()
        {
            //Setup
            spectrum_t* spec = SetupSpectrumWithXArray(10, 110, 1025);
            //Assert
            Assert.AreEqual(512, SpectrumManagement.GetIndexAtX(spec, 60.0), 1e-9f);
            SpectrumManagement.DeleteSpectrum(spec);
        }
        [Test]
        public void GetIndexAtX_NULLSpectrum_ThrowArgumentNullException()
        {
            Assert.Throws<ArgumentNullException>(new TestDelegate(CallGetIndexAtXWithNull));
        }
        /// <summary>
        /// Range(0, 1024, 256) runs this test for indices 0, 256, 512, 768 and 1024. For example,
        /// 256 maps to x = 35 and back to 256, so both ends and three interior points must
        /// round-trip exactly.
        /// </summary>
        [Test]
        unsafe public void GetXAt_Float_GetIndexAtX_AreInverses([Range(0f, 1.024e3f, 256f)]float index)
        {
            //Setup
            spectrum_t* spec = SetupSpectrumWithXArray(10, 110, 1025);
            //Assert
            Assert.AreEqual(index, SpectrumManagement.GetIndexAtX(spec, SpectrumManagement.GetXAt(spec, (double)index)), 1e-9f);
            SpectrumManagement.DeleteSpectrum(spec);
        }
        [Test]
        public void GetYAtIndex_NULLSpectrum_ThrowArgumentNullException()
        {
            Assert.Throws<ArgumentNullException>(new TestDelegate(CallGetYAtIndexWithNull));
        }
    }
}
