/*
 * Checks with xUnit that the Data tables return the expected values for a size of 100 and have the
 * shape the lookup code reads. Each lookup maps the size to a row by the segment rule, then picks
 * a column by a fixed offset or by a symbol's position in Ksy or Zsy.
 */
using System;
using Xunit;

namespace ToleranceFit.Tests
{
    public class DataTests
    {
        // The program's segment rule: the first bound not below the size.
        private static int Segment(double[] bounds, double size) => Array.FindIndex(bounds, b => b >= size);

        [Fact]
        public void Size100GetsTheStandardsValues()
        {
            // Size 100 lands on the first row whose bound is 100 or more; a size above every bound
            // gives -1.
            int gc = Segment(Data.Gcc, 100), pc = Segment(Data.Pcc, 100);
            Assert.Equal(35, Data.GC[gc, 7 + 1]);
            Assert.Equal(22, Data.GC[gc, 6 + 1]);
            // IndexOf gives -1 for a missing symbol, so the lookup throws rather than reading a
            // wrong column.
            Assert.Equal(36, Data.Kpc[pc, Array.IndexOf(Data.Ksy, "F18")]);
            Assert.Equal(-3, Data.Kpc[pc, Array.IndexOf(Data.Ksy, "K8")]);
            Assert.Equal(-37, Data.Kpc[pc, Array.IndexOf(Data.Ksy, "P18")]);
            Assert.Equal(-12, Data.Zpc[pc, Array.IndexOf(Data.Zsy, "g18")]);
            Assert.Equal(71, Data.Zpc[pc, Array.IndexOf(Data.Zsy, "s18")]);
        }

        [Fact]
        public void TablesHaveTheLayoutTheCodeReads()
        {
            Assert.Equal(Data.Gcc.Length, Data.GC.GetLength(0));
            Assert.Equal(20, Data.GC.GetLength(1));
            Assert.Equal(Data.Pcc.Length, Data.Kpc.GetLength(0));
            Assert.Equal(Data.Pcc.Length, Data.Zpc.GetLength(0));
            Assert.Equal(Data.Ksy.Length, Data.Kpc.GetLength(1));
            Assert.Equal(Data.Zsy.Length, Data.Zpc.GetLength(1));
            // Kpiancha and Zpiancha take indices 0 to 10 as A-H (a-h) and 20 and up as P-ZC.
            Assert.All(Data.Ksy[..11], s => Assert.InRange(s[0], 'A', 'H'));
            Assert.Equal("J6", Data.Ksy[11]);
            Assert.Equal("N18", Data.Ksy[19]);
            Assert.Equal("P18", Data.Ksy[20]);
            Assert.All(Data.Zsy[..11], s => Assert.InRange(s[0], 'a', 'h'));
            Assert.Equal("j6", Data.Zsy[11]);
            // A last bound of 10000 means Segment finds a row for every size up to 10000.
            Assert.Equal(10000, Data.Gcc[^1]);
            Assert.Equal(10000, Data.Pcc[^1]);
        }
    }
}
