/*
 * Calls RotorDLL.rotorDLL for one pair of inlet states at -10 and 22, with the same flow V on both
 * sides, and compares wheel types, structures, flows and the unused case through a handful of
 * outputs. Run discards every other ref output.
 */
using Rotor;
using Xunit;

public class RotorTests
{
    class Result
    {
        public int Code;
        public double dpT, dpF, dpMax, TT, TF, xT1, xT2, xF1, xF0, etaT, etaX, QF0, vT;
    }

    static Result Run(string typ, string struktur, double h_vag, bool steglos, double V, bool anvands = true)
    {
        Result r = new Result();
        double h1 = 0, h2 = 0, n1 = 0, n2 = 0, TF0 = 0, xFt = 0, xF2 = 0, RHT = 0, RHF = 0, RHFt = 0;
        double etaF = 0, etaH = 0, hT1 = 0, hT2 = 0, hF1 = 0, hF2 = 0, hF0 = 0, Vren = 0, Vlack = 0, Cf = 0;
        double m1 = 0, m2 = 0, m3 = 0, m4 = 0, m5 = 0, m6 = 0, m7 = 0, m8 = 0, mv = 0, ml = 0, mlt = 0, mr = 0, mrt = 0;
        double mT = 0, mTt = 0, mF = 0, mFt = 0, QT = 0, QF = 0, QT0 = 0, vF = 0;
        string version = "";
        // The inlets at -10 and 22 bound every outlet temperature checked below; an unused wheel
        // leaves the supply outlet at -10.
        r.Code = new RotorDLL().rotorDLL(-10, 0.8, V, 22, 0.3, V, 1.5, 0.2, h_vag, typ, struktur, 1.0, 1.0,
            steglos, true, true, anvands,
            ref h1, ref h2, ref n1, ref n2, ref r.dpT, ref r.dpF, ref r.dpMax, ref r.TT, ref r.TF, ref TF0,
            ref r.xT1, ref r.xT2, ref r.xF1, ref xFt, ref xF2, ref r.xF0, ref RHT, ref RHF, ref RHFt,
            ref r.etaT, ref etaF, ref etaH, ref r.etaX, ref hT1, ref hT2, ref hF1, ref hF2, ref hF0,
            ref Vren, ref Vlack, ref Cf, ref m1, ref m2, ref m3, ref m4, ref m5, ref m6, ref m7, ref m8,
            ref mv, ref ml, ref mlt, ref mr, ref mrt, ref mT, ref mTt, ref mF, ref mFt,
            ref QT, ref QF, ref QT0, ref r.QF0, ref r.vT, ref vF, ref version);
        return r;
    }

    [Fact]
    public void RotorDLL_OrdinaryWheelHeatsTheSupplyAir()
    {
        Result r = Run("HY", "S211", 1.9, false, 1.0);

        Assert.Equal(0, r.Code);
        Assert.InRange(r.TT, -10.0, 22.0);
        Assert.InRange(r.TF, -10.0, 22.0);
        Assert.InRange(r.etaT, 0.0, 1.0);
        Assert.True(r.dpT > 0 && r.dpF > 0);
    }

    [Fact]
    public void RotorDLL_SteglosVallhojdInterpolatesBetweenTheTwoStructures()
    {
        Result s211 = Run("HY", "S211", 1.9, false, 1.0);
        // S211 at 1.9 and S212 at 2.5 bracket 2.2, their midpoint; with steglos true, the wheel at
        // 2.2 must fall between them.
        Result s212 = Run("HY", "S212", 2.5, false, 1.0);
        Result mid = Run("HY", "S211", 2.2, true, 1.0);

        // InRange takes the low bound first, so these checks also require S212 to give the lower
        // value of each quantity.
        Assert.InRange(mid.TT, s212.TT, s211.TT);
        Assert.InRange(mid.dpT, s212.dpT, s211.dpT);
        Assert.InRange(mid.QF0, s212.QF0, s211.QF0);
        Assert.NotEqual(0.0, mid.QF0);
    }

    [Fact]
    public void RotorDLL_OnlyAHygroscopicWheelTransfersMoisture()
    {
        Result hygro = Run("HY", "S211", 1.9, false, 1.0);
        Result plain = Run("AL", "S211", 1.9, false, 1.0);

        Assert.True(hygro.xT2 > hygro.xT1);
        Assert.True(hygro.etaX > 0);
        // An AL wheel leaves the supply humidity unchanged and its moisture efficiency at zero.
        Assert.Equal(plain.xT1, plain.xT2);
        Assert.Equal(0.0, plain.etaX);
    }

    [Fact]
    public void RotorDLL_UnusedWheelLeavesTheExhaustMoistureUnchanged()
    {
        // With anvands false the exhaust humidity passes through unchanged and the supply leaves
        // at its -10 inlet temperature.
        Result r = Run("HY", "S211", 1.9, false, 1.0, false);

        Assert.Equal(r.xF1, r.xF0);
        Assert.Equal(-10.0, r.TT, 6);
    }

    [Fact]
    public void RotorDLL_ReturnCodesForLowVelocityAndHighPressureDrop()
    {
        // A flow of 0.5 gives a face velocity below 1 and code -1; a flow of 4.5 pushes the supply
        // pressure drop above its maximum and gives code 3.
        Result slow = Run("HY", "S211", 1.9, false, 0.5);
        Result fast = Run("HY", "S211", 1.9, false, 4.5);

        Assert.True(slow.vT < 1);
        Assert.Equal(-1, slow.Code);
        Assert.True(fast.dpT > fast.dpMax);
        Assert.Equal(3, fast.Code);
    }
}
