/*
 * Wraps one call to Kylmaskin.Kylmaskinsdimensionering_global_iteration behind a flat COM-visible
 * interface, and declares the struct records that call exchanges. The COM method copies its scalar
 * and ref arguments into a fresh Indata, runs the iteration, and receives an array of
 * Enskild_iteration plus a count in i_loop. It then copies the stopping criteria back out of
 * Indata and reads every result output from the last array entry. KylmaskinsDLL_fullstandig runs
 * the same iteration for .NET callers, who pass and receive the whole structs. All records are
 * structs, so they copy on assignment and must travel by ref for changes to reach the caller,
 * while array fields inside them are shared between copies.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace KylmaskinsDLL
{
    /// <summary>
    /// The interface is COM-visible and dual, so clients can bind early through the vtable or late
    /// through IDispatch. The fixed Guid is the identity registered clients rely on, so reordering,
    /// renaming or retyping members breaks clients built against it. Parameters come in three
    /// groups: by-value inputs, ref values that go in and come back, and ref values that are
    /// outputs only.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("7DFF0477-83C6-4463-9858-EC1D1FC26AE7")]
    public interface IKylmaskinsDLL
    {
        /// <summary>
        /// A ref parameter here needs caller-owned storage for every argument, even pure outputs.
        /// The int return carries the same code that the implementation also writes to error.
        /// </summary>
        int kylmaskinsDLL(
            //indata
            string losenord_RE_Calc,
            string katalognamn,
            string aggregat,
            string kondensorplacering,
            bool MasterSelection,
            bool rotordrift,
            double d_rotor,
            double d_nav,
            double h_vag,
            string typ,
            string struktur,
            double C_tryckfall,
            double C_verkningsgrad,
            bool steglos_vallhojd,
            bool lackageflode,
            bool renblasningsflode,
            double V_tilluft_rho_12,
            double V_franluft_rho_12,
            double T_ute,
            double RH_ute,
            double T_tilluft_onskad,
            double T_franluft,
            double Delta_x_franluft,
            bool standardparametrar,

            //indata/utdata
            ref double n_avbrottskriterie,
            ref double n_kompressoravbrottskriterie,
            ref double n_kompressoravbrottskriterie_Krets_1,
            ref double n_hygrorotoravbrottskriterie,
            ref double n_energiavbrottskriterie,
            ref int n_antal_iterationer_max,
            ref int n_antal_iterationer_min,

            //utdata
            ref double T_avluft,
            ref double RH_avluft,
            ref double V_avluft_rho_12,
            ref double T_franluft_uppstroms_rotor,
            ref double RH_franluft_uppstroms_rotor,

            ref double T_kondensering,
            ref double Delta_T_hetgasoverhettning,
            ref double P_varme_kondensor,
            ref double T_uppstroms_kondensor,
            ref double RH_uppstroms_kondensor,

            //forangare (ersatter T_kyla)
            ref double P_kyla_forangare,
            //forangare + rotorns lackagefloden
            ref double P_kyla_latent,
            //momenten, "derfor" + sensibel varmevinst fran fanmotorer
            ref double P_kyla_sensibel,
            ref double P_kyla_intern_last,
            ref double T_forangning,
            ref double V_kondensvatten,

            ref double P_kyla_kompressor,
            ref double P_varme_kompressor,
            ref double P_el_kompressor,
            ref double COP_kyla,
            ref double COP_varme,
            ref double COP_total,
            ref double f,
            ref double f_max,
            ref double f_min,
            ref double n_kompressorutnyttjande,
            ref int n_aktiva_kretsar,
            ref double T_tilluft_erhallen,
            ref double RH_tilluft_erhallen,
            ref double Delta_p_tilluft,
            ref double Delta_p_franluft,
            ref double V_renblasning_rho_12,
            ref double V_lackage_rho_12,
            ref double T_avluft_exklusive_lackage_och_renblasningsfloden,
            ref double n_avbrott_erhallen,
            ref double n_kompressoravbrott_erhallen,
            ref double n_kompressoravbrott_Krets_1_erhallen,
            ref double n_hygrorotoravbrott_erhallen,
            ref double n_energiavbrott_erhallen,
            ref int n_iterationer_erhallen,
            ref int error,
            ref string version_kylmaskinsDLL,
            ref string version_rotorDLL);
    }

    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM clients reach the
    /// object only through IKylmaskinsDLL, which ComDefaultInterface marks as the default. The
    /// ProgId lets late-bound clients create the class by name, which needs the implicit public
    /// parameterless constructor.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("0D2C29AB-531D-4267-B2EC-14E74F6F36B4")]
    [ProgId("Kylmaskinsdimensionering.KylmaskinsDLL")]
    [ComDefaultInterface(typeof(IKylmaskinsDLL))]
    public class KylmaskinsDLL : IKylmaskinsDLL
    {
        /// <summary>
        /// Each call builds its own Indata, Kylmaskin and result array, so no state carries over
        /// between calls. Only the seven stopping-criterion ref parameters are read on entry. Every
        /// other ref parameter, including both version strings, is overwritten whatever the caller
        /// passed in.
        /// </summary>
        public int kylmaskinsDLL(
            string losenord_RE_Calc,
            string katalognamn,
            string aggregat,
            string kondensorplacering,
            bool MasterSelection,
            bool rotordrift,
            double d_rotor,
            double d_nav,
            double h_vag,
            string typ,
            string struktur,
            double C_tryckfall,
            double C_verkningsgrad,
            bool steglos_vallhojd,
            bool lackageflode,
            bool renblasningsflode,
            double V_tilluft_rho_12,
            double V_franluft_rho_12,
            double T_ute,
            double RH_ute,
            double T_tilluft_onskad,
            double T_franluft,
            double Delta_x_franluft,
            bool standardparametrar,
            ref double n_avbrottskriterie,
            ref double n_kompressoravbrottskriterie,
            ref double n_kompressoravbrottskriterie_Krets_1,
            ref double n_hygrorotoravbrottskriterie,
            ref double n_energiavbrottskriterie,
            ref int n_antal_iterationer_max,
            ref int n_antal_iterationer_min,
            ref double T_avluft,
            ref double RH_avluft,
            ref double V_avluft_rho_12,
            ref double T_franluft_uppstroms_rotor,
            ref double RH_franluft_uppstroms_rotor,
            ref double T_kondensering,
            ref double Delta_T_hetgasoverhettning,
            ref double P_varme_kondensor,
            ref double T_uppstroms_kondensor,
            ref double RH_uppstroms_kondensor,
            ref double P_kyla_forangare,
            ref double P_kyla_latent,
            ref double P_kyla_sensibel,
            ref double P_kyla_intern_last,
            ref double T_forangning,
            ref double V_kondensvatten,
            ref double P_kyla_kompressor,
            ref double P_varme_kompressor,
            ref double P_el_kompressor,
            ref double COP_kyla,
            ref double COP_varme,
            ref double COP_total,
            ref double f,
            ref double f_max,
            ref double f_min,
            ref double n_kompressorutnyttjande,
            ref int n_aktiva_kretsar,
            ref double T_tilluft_erhallen,
            ref double RH_tilluft_erhallen,
            ref double Delta_p_tilluft,
            ref double Delta_p_franluft,
            ref double V_renblasning_rho_12,
            ref double V_lackage_rho_12,
            ref double T_avluft_exklusive_lackage_och_renblasningsfloden,
            ref double n_avbrott_erhallen,
            ref double n_kompressoravbrott_erhallen,
            ref double n_kompressoravbrott_Krets_1_erhallen,
            ref double n_hygrorotoravbrott_erhallen,
            ref double n_energiavbrott_erhallen,
            ref int n_iterationer_erhallen,
            ref int error,
            ref string version_kylmaskinsDLL,
            ref string version_rotorDLL)
        {
            // Any Indata field not assigned below stays at its default (null strings and arrays,
            // zero numbers, false flags) when it is handed to the iteration, for example
            // n_kretsar, the Forangare/Kondensor names and the Krets_1..3 compressor records.
            Indata Data = new Indata();
            // Starts at its default and is passed by ref to the iteration. This method never reads
            // it afterwards.
            Kompressorberakning_indata Kompressorberakningsindata = new Kompressorberakning_indata();
            // Only a placeholder of length 1. Because it is passed by ref the callee can replace
            // it with another array, and after the call only the entry at i_loop - 1 is read.
            Enskild_iteration[] kylberakning_resultat = new Enskild_iteration[1];
            Kylmaskin kylmaskin = new Kylmaskin();
            int i_loop = 0;
            // Only the kylmaskinsprogram field of this object is used, as the
            // version_kylmaskinsDLL output.
            version versionsinfo = new version(1);

            // indata
            Data.standardparametrar = standardparametrar;
            Data.losenord = losenord_RE_Calc;
            Data.katalog = katalognamn;
            // This zero is overwritten by the iteration's return value before anything reads it.
            error = 0;
            Data.aggregat = aggregat;
            Data.kondensorplacering = kondensorplacering;
            Data.MasterSelection = MasterSelection;
            Data.rotordrift = rotordrift;

            // rotor
            Data.Rotor.typ = typ;
            // Data.Rotor is a struct field of a local struct, so these assignments write straight
            // into Data. Copying Rotor into a local first and assigning there would leave Data
            // unchanged.
            Data.Rotor.struktur = struktur;
            Data.Rotor.C_tryckfall = C_tryckfall;
            Data.Rotor.C_verkningsgrad = C_verkningsgrad;
            Data.Rotor.renblasningsflode = renblasningsflode;
            Data.Rotor.lackageflode = lackageflode;
            Data.Rotor.steglos_vallhojd = steglos_vallhojd;
            Data.Rotor.h_vag = h_vag;
            Data.Rotor.d_rotor = d_rotor;
            Data.Rotor.d_nav = d_nav;

            // luftdata
            Data.V_tilluft_rho_12 = V_tilluft_rho_12;
            Data.V_franluft_rho_12 = V_franluft_rho_12;
            Data.T_ute = T_ute;
            Data.RH_ute = RH_ute;
            // The parameter T_tilluft_onskad is stored under the shorter name Data.T_tilluft. The
            // value the run actually reaches comes back separately as T_tilluft_erhallen from
            // Tilluftsdata_erhallen.
            Data.T_tilluft = T_tilluft_onskad;
            Data.T_franluft = T_franluft;
            // Exhaust-side moisture enters only as Delta_x_franluft. Data.RH_franluft and
            // Data.x_ute are not set here.
            Data.Delta_x_franluft = Delta_x_franluft;

            // Avbrottskriterier
            Data.n_avbrottskriterie = n_avbrottskriterie;
            // The criteria and the iteration limits travel inside Data. This is why they are
            // copied back after the call rather than read from the original parameters.
            Data.n_kompressoravbrottskriterie = n_kompressoravbrottskriterie;
            Data.n_kompressoravbrottskriterie_Krets_1 = n_kompressoravbrottskriterie_Krets_1;
            Data.n_hygrorotoravbrottskriterie = n_hygrorotoravbrottskriterie;
            Data.n_energiavbrottskriterie = n_energiavbrottskriterie;
            Data.n_antal_iterationer_max = n_antal_iterationer_max;
            Data.n_antal_iterationer_min = n_antal_iterationer_min;

            // Data, the compressor input, the result array and i_loop all go by ref, so whatever
            // the iteration writes to them is visible below. Its int result becomes both the ref
            // error output and the return value.
            error = kylmaskin.Kylmaskinsdimensionering_global_iteration(ref Data, ref Kompressorberakningsindata, ref kylberakning_resultat, ref i_loop);

            // indata/utdata
            n_avbrottskriterie = Data.n_avbrottskriterie;
            // The caller gets back the values Data holds after the run. These equal the inputs
            // unless the iteration changed them.
            n_kompressoravbrottskriterie = Data.n_kompressoravbrottskriterie;
            n_kompressoravbrottskriterie_Krets_1 = Data.n_kompressoravbrottskriterie_Krets_1;
            n_hygrorotoravbrottskriterie = Data.n_hygrorotoravbrottskriterie;
            n_energiavbrottskriterie = Data.n_energiavbrottskriterie;
            n_antal_iterationer_max = Data.n_antal_iterationer_max;
            n_antal_iterationer_min = Data.n_antal_iterationer_min;

            // utdata från sista iterationen
            Enskild_iteration sista = kylberakning_resultat[i_loop - 1];

            // Exhaust values come from the final Luft record Avluftsdata. Only T, RH and V_rho_12
            // are returned.
            T_avluft = sista.Avluftsdata.T;
            RH_avluft = sista.Avluftsdata.RH;
            V_avluft_rho_12 = sista.Avluftsdata.V_rho_12;
            T_franluft_uppstroms_rotor = sista.Franluft_uppstroms_rotor_data.T;
            RH_franluft_uppstroms_rotor = sista.Franluft_uppstroms_rotor_data.RH;

            // Evaporator power and evaporation temperature come from the Totalt summary of the
            // evaporator coil record, not from any single circuit entry.
            P_kyla_forangare = sista.Forangardata.Batterisammanstallning.Totalt.P_batteri;
            // The latent, sensible and internal-load figures are iteration-level fields of
            // Enskild_iteration, separate from the coil summary read just above.
            P_kyla_latent = sista.P_kyla_latent;
            P_kyla_sensibel = sista.P_kyla_sensibel;
            P_kyla_intern_last = sista.P_kyla_intern_last;
            T_forangning = sista.Forangardata.Batterisammanstallning.Totalt.T_forangning;
            V_kondensvatten = sista.V_vatten;

            // Compressor powers and the two partial COPs come from Kompressordata. COP_total is
            // read from the iteration itself a few lines below.
            P_kyla_kompressor = sista.Kompressordata.P_kyla;
            P_varme_kompressor = sista.Kompressordata.P_varme;
            P_el_kompressor = sista.Kompressordata.P_el;
            COP_kyla = sista.Kompressordata.COP_kyla;
            COP_varme = sista.Kompressordata.COP_varme;
            COP_total = sista.COP_total;
            f = sista.Kompressordata.f;
            // f_max is taken from circuit 1's f_max_aggregat field, not its f_max field. f_min is
            // also circuit 1's, so these limits are circuit 1's even when n_aktiva_kretsar is
            // greater than 1.
            f_max = sista.Kompressordata.Krets_1.f_max_aggregat;
            f_min = sista.Kompressordata.Krets_1.f_min;
            n_kompressorutnyttjande = sista.Kompressordata.n_kompressorutnyttjande;
            n_aktiva_kretsar = sista.Kompressordata.n_aktiva_kretsar;

            // T and RH are the inlet fields of the condenser coil record, which gives the state
            // upstream of the condenser. Power, condensing temperature and hot-gas superheat come
            // from its Totalt summary.
            T_uppstroms_kondensor = sista.Kondensordata.T;
            RH_uppstroms_kondensor = sista.Kondensordata.RH;
            P_varme_kondensor = sista.Kondensordata.Batterisammanstallning.Totalt.P_batteri;
            T_kondensering = sista.Kondensordata.Batterisammanstallning.Totalt.T_kondensering;
            Delta_T_hetgasoverhettning = sista.Kondensordata.Batterisammanstallning.Totalt.Delta_T_hetgasoverhettning;

            T_tilluft_erhallen = sista.Tilluftsdata_erhallen.T;
            RH_tilluft_erhallen = sista.Tilluftsdata_erhallen.RH;

            // Only Rotorresultat is read here. The per-rotor results Rotorresultat_1 and
            // Rotorresultat_2 are not returned through this interface.
            Delta_p_tilluft = sista.Rotordata.Rotorresultat.Delta_p_tilluft;
            Delta_p_franluft = sista.Rotordata.Rotorresultat.Delta_p_franluft;
            V_renblasning_rho_12 = sista.Rotordata.Rotorresultat.V_renblasning_rho_12;
            V_lackage_rho_12 = sista.Rotordata.Rotorresultat.V_lackage_rho_12;
            // Comes from the rotor result's downstream exhaust temperature computed without the
            // leakage and purge flows. T_avluft above comes from Avluftsdata instead.
            T_avluft_exklusive_lackage_och_renblasningsfloden = sista.Rotordata.Rotorresultat.T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode;

            // Achieved values from the last iteration, returned next to the criteria that were
            // passed in and copied back above.
            n_avbrott_erhallen = sista.n_avbrott;
            n_kompressoravbrott_erhallen = sista.n_kompressoravbrott;
            n_kompressoravbrott_Krets_1_erhallen = sista.n_kompressoravbrott_Krets_1;
            n_hygrorotoravbrott_erhallen = sista.n_hygrorotoravbrott;
            n_energiavbrott_erhallen = sista.n_energiavbrott;
            // i_loop is the number of entries, one per iteration, read back through i_loop - 1
            // above. Keep the two in step if the counting of i_loop changes.
            n_iterationer_erhallen = i_loop;

            // The two version strings come from different places: this one from the local version
            // object, the rotor one from the last iteration's rotor result.
            version_kylmaskinsDLL = versionsinfo.kylmaskinsprogram;
            version_rotorDLL = sista.Rotordata.Rotorresultat.version;

            // The same code is already in the error parameter, so COM clients can use either.
            return error;
        }
    }

    /// <summary>
    /// Has no COM attributes, so it serves .NET callers that want the full per-iteration array and
    /// the updated Indata instead of flattened scalars.
    /// </summary>
    public class KylmaskinsDLL_fullstandig
    {
        /// <summary>
        /// The caller must prepare Data and Kompressorberakningsindata itself, because nothing is
        /// defaulted or copied here. All four arguments are ref, so every change the iteration
        /// makes reaches the caller.
        /// </summary>
        public int kylmaskinsDLL_fullstandig(ref Enskild_iteration[] kylberakning_resultat, ref int i_loop, ref Indata Data, ref Kompressorberakning_indata Kompressorberakningsindata)
        {
            Kylmaskin kylmaskin = new Kylmaskin();
            version versionsinfo = new version(1);

            int error = kylmaskin.Kylmaskinsdimensionering_global_iteration(ref Data, ref Kompressorberakningsindata, ref kylberakning_resultat, ref i_loop);

            // Writes through the array element rather than a local copy, so the version string is
            // stored in the caller's array. Only the last entry gets it, and the needed index
            // condition is the same as in the COM path: i_loop at least 1.
            kylberakning_resultat[i_loop - 1].version = versionsinfo.kylmaskinsprogram;

            return error;
        }
    }

    // struct with global run
    public struct Enskild_iteration
    {
        // iteration errors
        public double n_avbrott;
        /// <summary>
        /// Each array entry is one Enskild_iteration, and the COM wrapper reads only the last one.
        /// These n_* fields together with n_avbrott become the *_erhallen outputs, paired with the
        /// Indata criteria of the same names.
        /// </summary>
        public double n_kompressoravbrott;
        public double n_kompressoravbrott_Krets_1;
        public double n_hygrorotoravbrott;
        public double n_energiavbrott;

        public double T_tilluft_exklusive_el;
        public double eta_temperatur_total_tilluft;
        public double eta_temperatur_total_franluft;

        public double P_kyla_latent;
        public double P_kyla_sensibel;
        public double P_kyla_intern_last;

        public double P_elbatteri;
        public double V_vatten;
        public bool varmepump;
        public double Q_varme_tilluft;
        public double Q_varme_franluft;
        public double COP_total;

        /// <summary>
        /// Set only by KylmaskinsDLL_fullstandig, and only on the last entry. The COM path returns
        /// its version through a separate ref string and leaves this field untouched.
        /// </summary>
        public string version;
        public int error;

        public Luft Uteluftsdata;

        /// <summary>
        /// The evaporator and condenser share the Batteriberakning_indata type. The wrapper reads
        /// T_forangning from this one's Totalt summary and T_kondensering from Kondensordata's.
        /// </summary>
        public Batteriberakning_indata Forangardata;
        public Luft Forangardata_rotor;

        public Luft Elbatteridata;

        public Luft Tilluftsdata_onskad;
        public Luft Tilluftsdata_erhallen;

        public Luft Franluftsdata;
        public Luft Franluft_uppstroms_rotor_data;

        public Batteriberakning_indata Kondensordata;
        public Luft Kondensordata_rotor;

        public Franluft_nedstroms_rotor Franluft_nedstroms_rotor_data;

        public Luft Avluftsdata;

        /// <summary>
        /// The source of the compressor outputs. Its Krets_1 record supplies the reported frequency
        /// limits.
        /// </summary>
        public Kompressorberakning_resultat Kompressordata;

        public Hetgasberakning_resultat Hetgasdata;

        public double T_Krets_1;
        public double T_Krets_2;
        public double T_Krets_3;

        /// <summary>
        /// Holds two rotor definitions and three result sets. The wrapper reads pressure drops,
        /// purge and leakage volumes, a temperature and the version string from Rotorresultat.
        /// </summary>
        public Rotorberakning Rotordata;
    }

    // struct for input data
    public struct Indata
    {
        /// <summary>
        /// Holds every input of the iteration, plus the stopping criteria that go in and come back.
        /// The COM wrapper fills only part of it; the run still receives the rest at default
        /// values.
        /// </summary>
        public string aggregat;
        public string kondensorplacering;

        public Rotordata Rotor;

        /// <summary>
        /// The COM path leaves this at 0. Kompressorberakning_indata carries its own n_kretsar
        /// field as well.
        /// </summary>
        public int n_kretsar;

        public string Forangare;
        public string Forangare_1;
        public string Forangare_2;
        public string Forangare_3;

        public string Kondensor;
        public string Kondensor_1;
        public string Kondensor_2;
        public string Kondensor_3;

        public Kompressor Krets_1;
        public Kompressor Krets_2;
        public Kompressor Krets_3;

        public double n_ror_Forangare;
        public double n_ror_Forangare_1;
        public double n_ror_Forangare_2;
        public double n_ror_Forangare_3;

        public double n_ror_Kondensor;
        public double n_ror_Kondensor_1;
        public double n_ror_Kondensor_2;
        public double n_ror_Kondensor_3;

        // Tilluftsbatterier

        // Volym- och massflöde tilluft med avseende på densitet vid normalt lufttryck och torrluftstemperaturen enligt SS-EN 13779, tabell 6
        public double V_tilluft_rho_12;

        // tilluftstemperatur
        public double T_tilluft;

        /// <summary>
        /// From T_ute through T_franluft, only T_ute, RH_ute, V_franluft_rho_12 and T_franluft are
        /// set by the COM wrapper, and x_ute and RH_franluft are left at zero.
        /// </summary>
        public double T_ute;
        public double RH_ute;
        public double x_ute;
        public double V_franluft_rho_12;
        public double T_franluft;
        public double RH_franluft;
        public double Delta_x_franluft;
        public double h_avdunstning;
        public double rho_vatten;
        public double n_forangning;
        public double n_kompressorreduktion;
        public double eta_kompressor;
        public double T_forangning_start;
        public double T_forangning_min;
        public double T_forangning_max;
        public double Delta_T_forangning;
        public double T_nedstroms_kondensor_start_ACU;
        public double T_nedstroms_kondensor_start_ACR;
        public double T_nedstroms_forangare_min_varmepump;
        public double T_kondensering_start;
        public double T_kondensering_max;
        public double Delta_T_kondensering_max;
        public double Delta_COP;
        public double Delta_T_kondensering_forangning_min;

        public double Delta_T_hetgasoverhettning_start;
        public double Delta_T_hetgasoverhettning_min;
        public double Delta_T_overhettning;
        public double Delta_T_underkylning;

        /// <summary>
        /// Passed straight through from the COM parameter of the same name.
        /// </summary>
        public bool standardparametrar;

        // Avbrottskriterier
        public double n_avbrottskriterie;
        public double n_kompressoravbrottskriterie;
        public double n_kompressoravbrottskriterie_Krets_1;
        public double n_hygrorotoravbrottskriterie;
        public double n_energiavbrottskriterie;
        /// <summary>
        /// Declared as int, unlike the double criteria above, and matched by the ref int parameters
        /// of the interface.
        /// </summary>
        public int n_antal_iterationer_min;
        public int n_antal_iterationer_max;

        // Elbatteri
        public double P_elbatteri_max;
        public double T_elvarme_max;

        // Om elvarme förekommer i tilluften
        public bool elvarme;

        // Om rotordrift skall blir påslagen -> sommardrift/past through läge
        public bool rotordrift;

        public bool mineffektsberakning;
        public double n_forangarreduktion;
        public double n_kondensorreduktion;
        public string losenord;
        public string katalog; 
        /// <summary>
        /// These are arrays, so copying an Indata copies only the references and both copies share
        /// the same table contents.
        /// </summary>
        public double[,] mattad_vatska;
        public double[,] overhettad_gas;
        /// <summary>
        /// Set from the MasterSelection COM parameter. Nothing else is read or written by the
        /// wrapper among the fields from here down.
        /// </summary>
        public bool MasterSelection;
        public double Delta_T_sakerhet;
        public double Delta_COP_vevhusvarmlage_startfrekvens;
        public double f_vevhusvarmarlage_start;
        public double f_vevhusvarmarlage_stopp;
    }

    public struct Luft
    {
        /// <summary>
        /// One record type for every air state in an iteration: outdoor, supply, exhaust, coil and
        /// rotor sides. It keeps both V and V_rho_12. The wrapper returns V_rho_12 for exhaust air,
        /// alongside T and RH.
        /// </summary>
        public double T;
        public double x_mattad_luft;
        public double x;
        public double Delta_x;  // skillnad i fukthalt innan och efter processen
        public double RH;
        public double h;
        public double rho;
        public double m;
        public double m_torr;
        public double V;
        public double V_rho_12;
    }

    // struct with intrapolation values for kompressor-berakningsfunktion
    public struct Interpolationsvarde
    {
        /// <summary>
        /// A record of three doubles. Interpolationsvarden groups two of them.
        /// </summary>
        public double interpolerad;
        public double undre;
        public double ovre;
    }

    public struct Interpolationsvarden
    {
        Interpolationsvarde kolumn_1;
        Interpolationsvarde kolumn_2;
    }

    // struct with radial heat exchange rotor data
    public struct Rotorberakningsdata
    {
        /// <summary>
        /// This h_vag is separate from Rotordata.h_vag, and the wrapper sets only the latter. The
        /// coefficients come in sets indexed 2, 1 and 0 for C_h, C_alpha and C_Delta_p.
        /// </summary>
        public double h_vag;
        public double t_folie;
        public double b_veckad_plat;
        public double b_slatplat;
        public double n_veckning;
        public double C_h_2;
        public double C_h_1;
        public double C_h_0;
        public double C_alpha_2;

        public double C_alpha_1;

        public double C_alpha_0;

        public double C_Delta_p_2;

        public double C_Delta_p_1;

        public double C_Delta_p_0;

        public double C_renblasningsflode;

        public double C_lackageflode;

        public double C_tryckfall_hygro;
    }

    // struct with radial heat exchange rotor input data
    public struct Rotordata
    {
        /// <summary>
        /// The wrapper sets typ, struktur, d_rotor, d_nav, the two C_ factors, the three flags and
        /// h_vag. storlek, diametertyp and Berakningsdata keep their defaults.
        /// </summary>
        public string storlek;
        public string diametertyp;
        public string typ;
        public string struktur;
        public double d_rotor;
        public double d_nav;
        public double C_tryckfall;
        public double C_verkningsgrad;

        // rotor dimensions
        public Rotorberakningsdata Berakningsdata;

        public bool renblasningsflode;
        public bool lackageflode;
        public bool steglos_vallhojd;
        public double h_vag;
    }

    // struct with radial heat exchange rotor data after calculation
    public struct Rotorberakning
    {
        /// <summary>
        /// Rotor_1 and Rotor_2 sit beside Indata.Rotor, with a result set for each plus the
        /// combined Rotorresultat that the wrapper reads.
        /// </summary>
        public Rotordata Rotor_1;
        public Rotordata Rotor_2;
        public Rotorberakningsresultat Rotorresultat;
        public Rotorberakningsresultat Rotorresultat_1;
        public Rotorberakningsresultat Rotorresultat_2;
    }

    // create struct for data from the batteries
    public struct Batteriberakning_indata
    {
        /// <summary>
        /// One type serves both the evaporator and the condenser in Enskild_iteration. The inlet
        /// fields below give the state upstream of the coil.
        /// </summary>
        public bool kondensorberakning;

        public string batterikod; //devcode

        public double T; //inlet temp, i C
        public double RH; //inlet RH
        public double x; //inlet humidity ratio, i kgvatten / kgtorr

        public double x_mattad; //saturated humidity ratio, i kgvatten / kgtorr
        public double rho;//density, i kg/m3
        public double h;//enthalpy, inlet, i kJ/kg air

        public double m;//massa/mass inlet, i kg/s
        public double m_torr;//torrluftsmassflode/ mass of dry air inlet, i kg/s
        public double V;//volume /volume inlet i m3/s
        public double V_rho_12; //volym vid normal atmosfarstryck, t = 12 C

        /// <summary>
        /// Each temperature appears as a total plus Krets_1..3 values. The wrapper reads the totals
        /// from Batterisammanstallning.Totalt rather than from these fields.
        /// </summary>
        public double T_forangning;//, i C -> T_nedstroms_forangning
        public double T_forangning_Krets_1;//, i C -> T_nedstroms_forangning
        public double T_forangning_Krets_2;//, i C -> T_nedstroms_forangning
        public double T_forangning_Krets_3;//, i C -> T_nedstroms_forangning
        public double T_kondensering;//, i C -> T_nedstroms_kondensering
        public double T_kondensering_Krets_1;//, i C
        public double T_kondensering_Krets_2;//, i C
        public double T_kondensering_Krets_3;//, i C

        public double Delta_T_hetgasoverhettning;
        public double Delta_T_hetgasoverhettning_Krets_1;
        public double Delta_T_hetgasoverhettning_Krets_2;
        public double Delta_T_hetgasoverhettning_Krets_3;
        public double Delta_T_overhettning;
        public double Delta_T_underkylning;

        // effekten som fordras av batteriet, i kW
        public double P_onskad;
        // effekt som batteriet fick/motsvarar, i kW
        public double P_erhallen;

        public bool vaxel;

        // ifall växling använd
        public double P_min_Krets_1;
        public double P_max_Krets_1;
        public double P_max_Krets_2;
        public double P_max_Krets_3;

        public string losenord;

        // struct med hela batteri-sammanställningen
        public Batteriberakningssammanstallning Batterisammanstallning;
    }

    // struct med batteridata
    public struct Batteriindata
    {
        /// <summary>
        /// Groups four coil-calculation input records with two code strings. Nothing in the wrapper
        /// uses it.
        /// </summary>
        public CoilData CoilData_input;
        public DesignData DesignData_input;
        public AirData2 AirData_input;
        public FluidData FluidData_input;

        public string vo_code;
        public string vo_fluidName;
    }

    // struct med kompletta batteriberakningsresultaten (incl. ifall växling)
    public struct Batteriberakningssammanstallning
    {
        // Totalt med avseende på växling
        public Batteriiterationsresultat Totalt;

        // Tre kompressorkretsar tillsammans
        public Batteriiterationsresultat Samtliga_kretsar;

        // Första kretsen i 3K-läget
        public Batteriiterationsresultat Krets_1;

        // Andra kretsen i 3K-läget
        public Batteriiterationsresultat Krets_2;

        // Tredje kretsen i 3K-läget -> kan desummas ur ovan, men skrivs klart för att underlätta läsbarheten
        public Batteriiterationsresultat Krets_3;

        // Antal aktiva kompressorkretsar
        public int n_aktiva_kretsar;
    }

    // struct med hela kompressorberakningsresultaten
    public struct Kompressorberakning_resultat
    {
        // Frekvens
        public double f;

        // Kompressorutnyttjande
        public double n_kompressorutnyttjande;

        // Aktiva kompressorkretsar
        public int n_aktiva_kretsar;

        // Önskat antal kompressorstarter vid 100 % utnyttjande -> beaktas i kompressoridrifttagningsberakningen i central-logiken i den klasslika koden
        public int n_onskat_antal_kretsar;

        // P för aktiva kretsar
        public double P_kyla;
        /// <summary>
        /// Each quantity has a total plus Krets_1..3 values. The wrapper returns only the totals
        /// P_kyla, P_varme and P_el.
        /// </summary>
        public double P_kyla_Krets_1;
        public double P_kyla_Krets_2;
        public double P_kyla_Krets_3;

        // P för aktiva kretsar
        public double P_varme;
        public double P_varme_Krets_1;
        public double P_varme_Krets_2;
        public double P_varme_Krets_3;

        // P för aktiva kretsar
        public double P_el;
        /// <summary>
        /// The inklusive_elbatteri variants sit beside the plain ones. The wrapper returns the
        /// plain P_el, COP_kyla and COP_varme.
        /// </summary>
        public double P_el_inklusive_elbatteri;
        public double P_el_Krets_1;
        public double P_el_Krets_2;
        public double P_el_Krets_3;

        // COP för aktiva kretsar
        public double COP_kyla;
        public double COP_kyla_inklusive_elbatteri;
        public double COP_kyla_Krets_1;
        public double COP_kyla_Krets_2;
        public double COP_kyla_Krets_3;

        // COP för aktiva kretsar
        public double COP_varme;
        public double COP_varme_inklusive_elbatteri;
        public double COP_varme_Krets_1;
        public double COP_varme_Krets_2;
        public double COP_varme_Krets_3;

        // Kompressoridrifttaganing
        public Kompressor Krets_1;
        /// <summary>
        /// Kompressor contains a string[,] field, so copying these records shares that array
        /// between the copies.
        /// </summary>
        public Kompressor Krets_2;
        public Kompressor Krets_3;
    }

    // struct med hetgasberakningsresultaten
    public struct Hetgasberakning_resultat
    {
        // Hetgasberäkningsdata
        public double Delta_T_hetgasoverhettning_Krets_1;
        /// <summary>
        /// Per-circuit superheat values. The single Delta_T_hetgasoverhettning output is taken from
        /// the condenser summary instead.
        /// </summary>
        public double Delta_T_hetgasoverhettning_Krets_2;
        public double Delta_T_hetgasoverhettning_Krets_3;
    }

    // hetgasindata
    public struct Hetgasberakningsindata
    {
        /// <summary>
        /// One Hetgasberakning_indata per circuit.
        /// </summary>
        public Hetgasberakning_indata Krets_1;
        public Hetgasberakning_indata Krets_2;
        public Hetgasberakning_indata Krets_3;
    }

    // struct med hetgasberakningsindata
    public struct Hetgasberakning_indata
    {
        /// <summary>
        /// Four doubles per circuit: evaporation and condensing temperatures, cooling power and
        /// electric power.
        /// </summary>
        public double T_forangning;
        public double T_kondensering;
        public double P_kyla;
        public double P_el;
    }

    // struct med kompressorberakningsindata
    public struct Kompressorberakning_indata
    {
        // If ifall växling är aktiv (n_kretsar > 1) -> möjliggöra en forcering men behåller för så vidare autoväxling om kravet ej motiverar bibehållen forcering
        public bool Krets_1_forcerad;

        // forangningstemps inkl. ev. ifall växling 1 -> 2 éller 2 -> 3
        public double T_forangning;
        /// <summary>
        /// Total plus per-circuit evaporation temperatures, with the condensing temperatures below
        /// following the same layout.
        /// </summary>
        public double T_forangning_Krets_1;
        public double T_forangning_Krets_2;
        public double T_forangning_Krets_3;

        // kondensationstemps inkl. ev. ifall växling 1 -> 2 éller 2 -> 3
        public double T_kondensering;
        public double T_kondensering_Krets_1;
        public double T_kondensering_Krets_2;
        public double T_kondensering_Krets_3;

        // Kyleffekt som fordras av kompressorn, i kW
        public double P_kyla_onskad;
        /// <summary>
        /// The required cooling power, total and for circuit 1 alone.
        /// </summary>
        public double P_kyla_onskad_Krets_1;

        // Värmeeffekt erhållen i krets 1, i kW
        public double P_varme_erhallen_Krets_1;

        // Antal kretsar
        public int n_kretsar;

        // Aktiva kretsar
        public int n_aktiva_kretsar;

        // Kompressordata samt tillhörande gränvärden
        public Kompressor Krets_1;
        /// <summary>
        /// The COM wrapper passes this whole record in at its defaults, so all three Kompressor
        /// entries start with null typ, zero limits and a null Kompressordata array.
        /// </summary>
        public Kompressor Krets_2;
        public Kompressor Krets_3;
    }
    // struct med kompressordata vid aktuell iteration
    public struct Kompressor
    {
        // Kompressortyp
        public string typ;

        // Max och min frekvenser
        public double f_max;
        /// <summary>
        /// f_max_aggregat is kept separately from f_max, and it is the one the wrapper returns as
        /// the f_max output.
        /// </summary>
        public double f_max_aggregat;
        public double f_min;

        // Ingangsvarden for linjar interpolation
        public double f_interpolation_1;
        public double f_interpolation_2;

        // Max och min kyleffekt vid +25 C kondenseringstemperatur
        public double P_kyla_max;
        public double P_kyla_min;

        // Ingangsvarden for linjar interpolation
        public double P_kyla_interpolation_1;
        public double P_kyla_interpolation_2;

        // Max och min COP med avseende enbart på kyla vid +25 C kondenseringstemperatur
        public double COP_kyla_max;
        public double COP_kyla_min;

        // Ingangsvarden for linjar interpolation
        public double COP_kyla_interpolation_1;
        public double COP_kyla_interpolation_2;

        // Ytterligare kompressordata i form av en stor multidimensionell array
        public string[,] Kompressordata;
    }

    // struct med frånluftsdata nedströms rotorn
    public struct Franluft_nedstroms_rotor
    {
        // Temperatur i befintligt skick
        public double T;

        // Relativ fuktighet i befintligt skick
        public double RH;

        // Fuktkvot i befintligt skick
        public double x;

        // Density
        public double rho;

        // Enthalpy
        public double h;

        // Massa
        public double m;

        // Torr massa
        public double m_torr;

        // Volym
        public double V;

        // Volym lackageflöde vid densitet vid normalt lufttryck och torrluftstemperaturen enligt SS-EN 13779, tabell 6
        public double V_lackageflode_rho_12;

        // Volym renblasningsflöde vid densitet vid normalt lufttryck och torrluftstemperaturen enligt SS-EN 13779, tabell 6
        public double V_renblasningsflode_rho_12;

        // Massa lackageflöde vid nominell situation / normalt lufttryck och torrluftstemperaturen enligt SS-EN 13779, tabell 6
        public double m_lackageflode;

        // Massa renblasningsflöde vid nominell situation / normalt lufttryck och torrluftstemperaturen enligt SS-EN 13779, tabell 6
        public double m_renblasningsflode;

        // Torr massa lackageflöde vid nominell situation / normalt lufttryck och torrluftstemperaturen enligt SS-EN 13779, tabell 6
        public double m_lackageflode_torr;

        // Torr massa renblasningsflöde vid nominell situation / normalt lufttryck och torrluftstemperaturen enligt SS-EN 13779, tabell 6
        public double m_renblasningsflode_torr;

        /// <summary>
        /// Mirrors Luft and adds leakage, purge and m_vatten_hygro figures. The wrapper takes its
        /// leakage and purge volumes from Rotorresultat rather than from this record.
        /// </summary>
        public double m_vatten_hygro;
    }
}
