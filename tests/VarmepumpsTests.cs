/*
 * Runs the heat-pump calculation of VarmepumpsDLL through its flat COM entry and through
 * varmepumpsDLL_fullstandig for a -5 outdoor and 22 extract case, varying unit, wanted supply
 * temperature, wheel type, electric heater and catalogue. Run passes the values that the last test
 * sets field by field in Indata, with the wanted supply temperature as a parameter, so both
 * entries see the same case when that is 20. Catalogue variants come from
 * EcoHeaterTests.DataWithout.
 */
using System;
using System.IO;
using VarmepumpsDLL;
using Xunit;

public class VarmepumpsTests
{
    static readonly string Katalog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

    class Result
    {
        public int Error, Iterationer, Kretsar;
        public double T_tilluft, RH_tilluft, P_forangare, P_kondensor, P_varme, P_kyla, COP_varme, P_elbatteri, f;
    }

    /// <summary>
    /// Only the outputs the tests read are kept; a null katalog means the shared data directory,
    /// and the electric heater stays off unless elvarme is set.
    /// </summary>
    static Result Run(string aggregat, double T_tilluft_onskad, bool MasterSelection = false, bool elvarme = false, string typ = "HY",
        string katalog = null)
    {
        Result r = new Result();
        double n1 = 0, n2 = 0, n3 = 0, n4 = 0, n5 = 0, a = 0, b = 0, c = 0, d = 0, e = 0, lat = 0, sens = 0, Tf = 0, Vk = 0;
        double Pel = 0, COPk = 0, COPt = 0, fmax = 0, fmin = 0, nu = 0, Te = 0, RHe = 0, Tk = 0, RHk = 0, Tkond = 0, dT = 0;
        double dp1 = 0, dp2 = 0, eta1 = 0, eta2 = 0, Vr = 0, Vl = 0, et1 = 0, et2 = 0, Q1 = 0, Q2 = 0, Pmax = 0, Tex = 0;
        double o1 = 0, o2 = 0, o3 = 0, o4 = 0, o5 = 0;
        int imax = 0, imin = 0;
        string v1 = "", v2 = "";
        r.Error = new VarmepumpsDLL.VarmepumpsDLL().varmepumpsDLL("", katalog ?? Katalog, aggregat, MasterSelection, false, true, elvarme,
            1.5, 0.2, 1.9, typ, "S211", 1.0, 1.0, false, true, true, 1.0, 1.0, -5, 0.8, T_tilluft_onskad, 22, 0.3, true,
            ref n1, ref n2, ref n3, ref n4, ref n5, ref imax, ref imin, ref a, ref b, ref c, ref d, ref e, ref r.P_forangare,
            ref lat, ref sens, ref Tf, ref Vk, ref r.P_kyla, ref r.P_varme, ref Pel, ref COPk, ref r.COP_varme, ref COPt, ref r.f,
            ref fmax, ref fmin, ref nu, ref r.Kretsar, ref Te, ref RHe, ref Tk, ref RHk, ref r.P_kondensor, ref Tkond, ref dT,
            ref r.T_tilluft, ref r.RH_tilluft, ref dp1, ref dp2, ref eta1, ref eta2, ref Vr, ref Vl, ref et1, ref et2, ref Q1,
            ref Q2, ref r.P_elbatteri, ref Pmax, ref Tex, ref o1, ref o2, ref o3, ref o4, ref o5, ref r.Iterationer, ref r.Error,
            ref v1, ref v2);
        return r;
    }

    [Fact]
    public void VarmepumpsDLL_ReachesTheWantedSupplyTemperature()
    {
        Result r = Run("VP-1K", 20);

        Assert.Equal(0, r.Error);
        Assert.InRange(r.T_tilluft, 19.8, 20.2);
        Assert.True(r.COP_varme > 1);
        Assert.True(r.P_kondensor > 0);
        Assert.True(r.P_forangare > 0);
    }

    [Fact]
    public void VarmepumpsDLL_AMissingRefrigerantTableStopsTheCalculation()
    {
        string katalog = EcoHeaterTests.DataWithout("TR410_saturated.3po");

        // A missing refrigerant table surfaces as a FileNotFoundException thrown from the call
        // rather than as a returned error code.
        Assert.Throws<FileNotFoundException>(() => Run("VP-1K", 20, katalog: katalog));
    }

    [Fact]
    public void VarmepumpsDLL_TheWheelTypeReachesTheRotor()
    {
        Result hygroscopic = Run("VP-1K", 20, typ: "HY");
        Result plain = Run("VP-1K", 20, typ: "AL");

        // A hygroscopic wheel must give a supply humidity more than 0.01 above that of the plain
        // wheel at the same target of 20.
        Assert.True(hygroscopic.RH_tilluft > plain.RH_tilluft + 0.01);
    }

    [Fact]
    public void VarmepumpsDLL_TwoCircuitUnitRunsBothCircuitsForALargeLoad()
    {
        // A target of 23 is a load large enough that VP-2K must report both circuits running.
        Result r = Run("VP-2K", 23);

        Assert.Equal(0, r.Error);
        Assert.Equal(2, r.Kretsar);
        Assert.InRange(r.T_tilluft, 22.8, 23.2);
    }

    [Fact]
    public void VarmepumpsDLL_MasterSelectionRatesTheCoilsThroughAcms()
    {
        Result r = Run("VP-1K", 20, MasterSelection: true);

        Assert.Equal(0, r.Error);
        Assert.InRange(r.T_tilluft, 19.8, 20.2);
        Assert.True(r.P_kondensor > 0);
    }

    [Fact]
    public void VarmepumpsDLL_ElectricHeaterCoversWhatTheHeatPumpCannot()
    {
        Result without = Run("VP-1K", 24);
        Result with = Run("VP-1K", 24, elvarme: true);

        // At 24 the heat pump alone cannot reach the target, giving error 102 with no heater
        // power; allowing the heater clears the error and brings the supply within 0.2 of the
        // target.
        Assert.Equal(102, without.Error);
        Assert.Equal(0.0, without.P_elbatteri);
        Assert.Equal(0, with.Error);
        Assert.True(with.P_elbatteri > 0);
        Assert.InRange(with.T_tilluft, 23.8, 24.2);
    }

    [Fact]
    public void VarmepumpsDLLFullstandig_GivesTheSameLastIterationAsTheComEntry()
    {
        Result com = Run("VP-1K", 20);
        Indata data = new Indata();
        data.katalog = Katalog;
        data.aggregat = "VP-1K";
        data.rotordrift = true;
        data.standardparametrar = true;
        data.Rotor.typ = "HY";
        data.Rotor.struktur = "S211";
        data.Rotor.d_rotor = 1.5;
        data.Rotor.d_nav = 0.2;
        data.Rotor.h_vag = 1.9;
        data.Rotor.C_tryckfall = 1.0;
        data.Rotor.C_verkningsgrad = 1.0;
        data.Rotor.lackageflode = true;
        data.Rotor.renblasningsflode = true;
        data.V_tilluft_rho_12 = 1.0;
        data.V_franluft_rho_12 = 1.0;
        data.T_ute = -5;
        data.RH_ute = 0.8;
        data.T_tilluft = 20;
        data.T_franluft = 22;
        data.RH_franluft = 0.3;
        Kompressorberakning_indata kompressor = default(Kompressorberakning_indata);
        // Only one slot is allocated; the last record is read at i_loop - 1, so when more than one
        // iteration runs the call must hand back a larger array through ref.
        Enskild_iteration[] iterationer = new Enskild_iteration[1];
        int i_loop = 0, j_loop = 0;

        // Unlike the Kylmaskins structured entry, this one takes the input data first and the
        // iteration array after it.
        int error = new VarmepumpsDLL_fullstandig().varmepumpsDLL_fullstandig(ref data, ref kompressor, ref iterationer, ref i_loop, ref j_loop);

        Enskild_iteration last = iterationer[i_loop - 1];
        Assert.Equal(com.Error, error);
        Assert.Equal(com.Iterationer, i_loop);
        // The last iteration's achieved supply temperature and heating must match the COM outputs
        // to nine decimals, and that record must carry version 1.0.
        Assert.Equal(com.T_tilluft, last.Tilluftsdata_erhallen.T, 9);
        Assert.Equal(com.P_varme, last.Kompressordata.P_varme, 9);
        Assert.Equal("1.0", last.version);
    }

    [Fact]
    public void TestCallDllv5_TheCoilLibraryAnswers()
    {
        Assert.Equal(0, RoenEstCalc.TestCallDllv5());
    }
}
