/*
 * Drives EcoHeater.calc_ecoheater with a data directory next to the test assembly, checking
 * convergence, energy balance, water-side sizing and error codes. Run starts every ref output at
 * zero and keeps in a Result only the ones the tests inspect. DataWithout builds a copy of the
 * data directory that lacks one file, and the Kylmaskins and Varmepumps tests use it as well. A
 * timer that closes forms keeps the coil library's self-test from waiting on a window.
 */
using System;
using System.IO;
using System.Windows.Forms;
using calcEcoHeater;
using Xunit;

public class EcoHeaterTests
{
    static readonly string DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

    class Result
    {
        public int Code, Warnings, Errors, Iterations;
        public bool Converged = true;
        public float TEvap, TCond, Cooling, ElPower, Heating, VWater, TWaterOut, DTWater, DischargeSH, TExhaust, XExhaust;
    }

    /// <summary>
    /// The 10 and 5 passed after the water flow reappear in the assertions as the water inlet
    /// offset and the fixed temperature rise; the water mode and flow, the air inlet state and
    /// flow, and the iteration limits are the parameters varied.
    /// </summary>
    static Result Run(EcoHeater heater, string dataPath, bool variableWaterFlow, float volFlowWater, float volFlowAir,
        int maxIterations = 20, int minIterations = 3, float tempAirIn = 22f, float rhAirIn = 40f)
    {
        Result r = new Result();
        float a = 0, b = 0, c = 0, d = 0, e = 0, f = 0, g = 0, h = 0, dTCond = 0, hEx = 0;
        float desired = 0, cop = 0, freq = 0, fMin = 0, fMax = 0, delta = 0, copH = 0, tIn = 0, dpW = 0, dpA = 0;
        int pipe = 0;
        r.Code = heater.calc_ecoheater("", dataPath, "EH1", variableWaterFlow, volFlowWater, 10f, 5f, 0f, tempAirIn, rhAirIn, volFlowAir,
            maxIterations, minIterations, ref a, ref b, ref c, ref d, ref e, ref f, ref g, ref h, ref r.TEvap, ref r.TCond,
            ref dTCond, ref r.DischargeSH, ref r.TExhaust, ref r.XExhaust, ref hEx, ref desired, ref r.Cooling, ref cop, ref r.ElPower, ref freq,
            ref fMin, ref fMax, ref r.Heating, ref delta, ref copH, ref r.VWater, ref tIn, ref r.TWaterOut, ref r.DTWater,
            ref dpW, ref dpA, ref pipe, ref r.Warnings, ref r.Errors, ref r.Iterations, ref r.Converged);
        return r;
    }

    /// <summary>
    /// Copies only top-level files, skipping the named one, into a new temporary directory on every
    /// call, so the shared data directory is not altered.
    /// </summary>
    internal static string DataWithout(string file)
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(dir);
        foreach (string source in Directory.GetFiles(DataPath))
        {
            if (Path.GetFileName(source) != file)
            {
                File.Copy(source, Path.Combine(dir, Path.GetFileName(source)));
            }
        }
        return dir;
    }

    [Fact]
    public void CalcEcoheater_ConvergesOnAnOrdinaryOperatingPoint()
    {
        Result r = Run(new EcoHeater(), DataPath, false, 0f, 0.08f);

        Assert.Equal(0, r.Code);
        Assert.True(r.Converged);
        Assert.Equal(0, r.Errors);
        // Energy balance: heating must equal cooling plus electric power to two decimals.
        Assert.Equal(r.Cooling + r.ElPower, r.Heating, 2);
        Assert.True(r.Cooling > 0);
        Assert.True(r.TCond > r.TWaterOut);
        Assert.True(r.TEvap < 22f);
    }

    [Fact]
    public void CalcEcoheater_SaturatedInletAirGivesAFiniteExhaustState()
    {
        Result r = Run(new EcoHeater(), DataPath, false, 0f, 0.08f, rhAirIn: 100f);

        Assert.Equal(0, r.Code);
        Assert.True(r.Converged);
        Assert.InRange(r.TExhaust, 0f, 22f);
        Assert.InRange(r.XExhaust, 0f, 0.02f);
    }

    [Fact]
    public void CalcEcoheater_SuctionGasBelowTheUpperBlocksSaturationIsReadAsVapour()
    {
        // An air inlet of -3 drives the evaporating temperature below -5; a discharge superheat
        // between 20 and 50 shows that the suction gas was read as vapour.
        Result r = Run(new EcoHeater(), DataPath, false, 0f, 0.08f, tempAirIn: -3f);

        Assert.True(r.TEvap < -5f);
        Assert.InRange(r.DischargeSH, 20f, 50f);
    }

    [Fact]
    public void CalcEcoheater_FixedWaterFlowOrFixedDeltaTGivesTheOtherFromTheHeating()
    {
        // With variableWaterFlow false the rise of 5 is held and the flow is derived; with true
        // the flow of 0.2 is held and the rise is derived.
        Result fixedDeltaT = Run(new EcoHeater(), DataPath, false, 0f, 0.08f);
        Result fixedFlow = Run(new EcoHeater(), DataPath, true, 0.2f, 0.08f);

        Assert.Equal(0, fixedDeltaT.Code);
        Assert.Equal(5f, fixedDeltaT.DTWater, 3);
        // Worked: 992.468 × 4.18 × 5 ≈ 20742.6, so a heating of 20.74 gives 20.74 / 20742.6 × 1000
        // ≈ 1.0 as VWater.
        Assert.Equal(fixedDeltaT.Heating / (992.468f * 4.18f * 5f) * 1000f, fixedDeltaT.VWater, 3);
        Assert.Equal(0, fixedFlow.Code);
        Assert.Equal(0.2f, fixedFlow.VWater, 4);
        // The held flow of 0.2 enters the formula as 0.0002, the same factor of 1000; 992.468 ×
        // 0.0002 × 4.18 ≈ 0.8297, so a heating of 4.15 gives a rise of about 5.0, and the outlet
        // is 10 plus that rise.
        Assert.Equal(fixedFlow.Heating / (992.468f * 0.0002f * 4.18f), fixedFlow.DTWater, 2);
        Assert.Equal(10f + fixedFlow.DTWater, fixedFlow.TWaterOut, 2);
    }

    [Fact]
    public void CalcEcoheater_MissingDataFilesReturnTheirErrorCodes()
    {
        // Each run gets a fresh directory missing exactly one file, so the returned code
        // identifies which file was absent.
        Assert.Equal(4001, Run(new EcoHeater(), DataWithout("EcoHeaterConst.csv"), false, 0f, 0.08f).Code);
        Assert.Equal(5001, Run(new EcoHeater(), DataWithout("EcoHeaterCompressor.csv"), false, 0f, 0.08f).Code);
        Assert.Equal(6001, Run(new EcoHeater(), DataWithout("EcoHeaterCondenser.csv"), false, 0f, 0.08f).Code);
    }

    [Fact]
    public void CalcEcoheater_ReturnsThreeAfterExactlyTheIterationLimitWithoutConvergence()
    {
        // With a limit of 2 below a minimum of 5, the run stops after exactly two iterations
        // without converging and returns 3.
        Result r = Run(new EcoHeater(), DataPath, false, 0f, 0.08f, 2, 5);

        Assert.Equal(3, r.Code);
        Assert.Equal(2, r.Iterations);
        Assert.False(r.Converged);
    }

    [Fact]
    public void CalcEcoheater_ACoilLibraryErrorDoesNotStickToTheObject()
    {
        EcoHeater heater = new EcoHeater();

        // Zero air flow makes the coil calculation fail; running a normal case on the same
        // instance must then succeed with no errors, so no failure state carries over.
        Result failed = Run(heater, DataPath, false, 0f, 0f);
        Result next = Run(heater, DataPath, false, 0f, 0.08f);

        Assert.NotEqual(0, failed.Code);
        Assert.False(failed.Converged);
        Assert.Equal(0, next.Code);
        Assert.Equal(0, next.Errors);
        Assert.True(next.Converged);
    }

    [Fact]
    public void TestCallDllv5_TheCoilLibraryAnswers()
    {
        // A WinForms timer ticks on the UI message loop, so it fires only while the call is
        // pumping messages, for example inside a modal window; each tick closes the first open
        // form.
        Timer closer = new Timer { Interval = 200 };
        closer.Tick += (sender, args) =>
        {
            foreach (Form form in Application.OpenForms)
            {
                form.Close();
                // Closing a form changes Application.OpenForms, so the loop stops after one form
                // instead of continuing the enumeration.
                break;
            }
        };
        closer.Start();

        Assert.Equal(0, RoenEstCalc.TestCallDllv5());
        closer.Stop();
    }
}
