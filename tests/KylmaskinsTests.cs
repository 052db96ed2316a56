/*
 * Runs the cooling-machine calculation of KylmaskinsDLL through its flat COM entry and through the
 * structured kylmaskinsDLL_fullstandig entry, varying unit, condenser placement, rotor settings
 * and catalogue. Run passes positionally the same rotor geometry, air flows and temperatures that
 * the last test sets field by field in Indata, so the two entries can be compared number for
 * number. Catalogue variants are built with EcoHeaterTests.DataWithout, leaving the shared data
 * directory untouched.
 */
using System;
using System.IO;
using KylmaskinsDLL;
using Xunit;

public class KylmaskinsTests
{
    static readonly string Katalog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

    class Result
    {
        public int Error, Iterationer;
        public double T_tilluft, P_kyla, P_kondensor, P_latent, T_kondensor, V_avluft, COP_total;
    }

    /// <summary>
    /// Only the inspected outputs are kept; every other ref output starts at zero and is discarded,
    /// and a null katalog falls back to the shared data directory.
    /// </summary>
    static Result Run(string aggregat, string kondensorplacering, bool MasterSelection = false, bool rotordrift = true, string typ = "HY",
        string katalog = null)
    {
        Result r = new Result();
        double n1 = 0, n2 = 0, n3 = 0, n4 = 0, n5 = 0, a = 0, b = 0, c = 0, d = 0, Tk = 0, dT = 0, RHk = 0, Pf = 0, sens = 0;
        double intern = 0, Tf = 0, Vk = 0, Pv = 0, Pel = 0, COPk = 0, COPv = 0, f = 0, fmax = 0, fmin = 0, nu = 0, RHt = 0;
        double dp1 = 0, dp2 = 0, Vr = 0, Vl = 0, Tex = 0, o1 = 0, o2 = 0, o3 = 0, o4 = 0, o5 = 0;
        int imax = 0, imin = 0, kretsar = 0;
        string v1 = "", v2 = "";
        r.Error = new KylmaskinsDLL.KylmaskinsDLL().kylmaskinsDLL("", katalog ?? Katalog, aggregat, kondensorplacering, MasterSelection, rotordrift,
            1.5, 0.2, 1.9, typ, "S211", 1.0, 1.0, false, true, true, 1.0, 1.0, 27, 0.5, 17, 24, 0.001, true,
            ref n1, ref n2, ref n3, ref n4, ref n5, ref imax, ref imin, ref a, ref b, ref r.V_avluft, ref c, ref d, ref Tk, ref dT,
            ref r.P_kondensor, ref r.T_kondensor, ref RHk, ref Pf, ref r.P_latent, ref sens, ref intern, ref Tf, ref Vk,
            ref r.P_kyla, ref Pv, ref Pel, ref COPk, ref COPv, ref r.COP_total, ref f, ref fmax, ref fmin, ref nu, ref kretsar,
            ref r.T_tilluft, ref RHt, ref dp1, ref dp2, ref Vr, ref Vl, ref Tex, ref o1, ref o2, ref o3, ref o4, ref o5,
            ref r.Iterationer, ref r.Error, ref v1, ref v2);
        return r;
    }

    [Fact]
    public void KylmaskinsDLL_ReachesTheWantedSupplyTemperature()
    {
        Result r = Run("EcoCooler-1K", "ACR");

        Assert.Equal(0, r.Error);
        Assert.InRange(r.T_tilluft, 16.8, 17.2);
        Assert.True(r.P_kyla > 0);
        Assert.True(r.P_kondensor > r.P_kyla);
        Assert.NotEqual(0.0, r.V_avluft);
        Assert.NotEqual(0.0, r.COP_total);
    }

    [Fact]
    public void KylmaskinsDLL_CondenserBeforeOrAfterTheRotor()
    {
        Result acu = Run("ThermoCooler-2K", "ACU");
        Result acr = Run("ThermoCooler-2K", "ACR");

        Assert.Equal(0, acu.Error);
        Assert.Equal(0, acr.Error);
        // With ACU the condenser temperature equals the 24 passed as T_franluft, while ACR gives
        // more than 25 and less cooling, so the placement changes the air the condenser sees and
        // the cooling obtained.
        Assert.Equal(24.0, acu.T_kondensor, 6);
        Assert.True(acr.T_kondensor > 25.0);
        Assert.True(acu.P_kyla > acr.P_kyla);
    }

    [Fact]
    public void KylmaskinsDLL_AUnitNameShorterThanNineCharactersRunsAsItsFamily()
    {
        // The copied TComponentsTCHP.3po has its ThermoCooler-2K row renamed to TC-2K; the Replace
        // matches only a row that follows a CRLF line break, so the data file must use CRLF
        // endings.
        string katalog = EcoHeaterTests.DataWithout("TComponentsTCHP.3po");
        File.WriteAllText(Path.Combine(katalog, "TComponentsTCHP.3po"),
            File.ReadAllText(Path.Combine(Katalog, "TComponentsTCHP.3po")).Replace("\r\nThermoCooler-2K;", "\r\nTC-2K;"));

        Result shortName = Run("TC-2K", "ACR", katalog: katalog);
        Result longName = Run("ThermoCooler-2K", "ACR");

        Assert.Equal(0, shortName.Error);
        // TC-2K has five characters; results equal to nine decimals show that it runs on the same
        // data as the long name.
        Assert.Equal(longName.P_kyla, shortName.P_kyla, 9);
        Assert.Equal(longName.P_kondensor, shortName.P_kondensor, 9);
    }

    [Fact]
    public void KylmaskinsDLL_TheWheelSettingsReachTheRotor()
    {
        Result wheel = Run("EcoCooler-1K", "ACR");
        Result stopped = Run("EcoCooler-1K", "ACR", rotordrift: false);
        Result plain = Run("EcoCooler-1K", "ACR", typ: "AL");

        // Stopping the wheel must raise cooling by more than 1 and lower condenser temperature by
        // more than 1, while switching from HY to AL must change the latent power.
        Assert.True(stopped.P_kyla > wheel.P_kyla + 1.0);
        Assert.True(stopped.T_kondensor < wheel.T_kondensor - 1.0);
        Assert.NotEqual(wheel.P_latent, plain.P_latent, 2);
    }

    [Fact]
    public void KylmaskinsDLL_MasterSelectionRatesTheCoilsThroughAcms()
    {
        Result r = Run("EcoCooler-1K", "ACR", MasterSelection: true);

        Assert.Equal(0, r.Error);
        Assert.InRange(r.T_tilluft, 16.8, 17.2);
        Assert.True(r.P_kondensor > r.P_kyla);
    }

    [Fact]
    public void KylmaskinsDLLFullstandig_AgreesWithTheComEntry()
    {
        Result com = Run("EcoCooler-1K", "ACR");
        // The fields set here carry the values that Run passes positionally, so both entries
        // compute the same case.
        Indata data = new Indata();
        data.katalog = Katalog;
        data.aggregat = "EcoCooler-1K";
        data.kondensorplacering = "ACR";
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
        data.T_ute = 27;
        data.RH_ute = 0.5;
        data.T_tilluft = 17;
        data.T_franluft = 24;
        data.Delta_x_franluft = 0.001;
        Kompressorberakning_indata kompressor = new Kompressorberakning_indata();
        // Only one slot is allocated; the last record is read at i_loop - 1, so when more than one
        // iteration runs the call must hand back a larger array through ref.
        Enskild_iteration[] iterationer = new Enskild_iteration[1];
        int i_loop = 0;

        int error = new KylmaskinsDLL_fullstandig().kylmaskinsDLL_fullstandig(ref iterationer, ref i_loop, ref data, ref kompressor);

        Enskild_iteration last = iterationer[i_loop - 1];
        // Error code, iteration count, cooling and total COP must all equal the COM results, the
        // doubles to nine decimals.
        Assert.Equal(com.Error, error);
        Assert.Equal(com.Iterationer, i_loop);
        Assert.Equal(com.P_kyla, last.Kompressordata.P_kyla, 9);
        Assert.Equal(com.COP_total, last.COP_total, 9);
        Assert.Equal("1.0", last.version);
    }
}
