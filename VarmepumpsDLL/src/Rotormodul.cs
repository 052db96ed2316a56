/*
 * Passes air states and rotor parameters to an external rotor routine and collects its results,
 * and declares the plain value structs that carry calculation inputs and outputs. Rotormodul keeps
 * one RotorDLL instance and one Rotorberakning result holder as fields. berakna_rotor reads T, RH
 * and V_rho_12 from its Luft arguments plus the Rotordata fields, lets rotorDLL write results
 * straight into the holder's fields by reference, and returns the holder. Across CoilData,
 * DesignData, AirData2 and FluidData there is a same-named field for every DLLv5 parameter except
 * _code and _fluidName, with outputs under an o_ prefix. Each struct except version has a
 * constructor that takes an int it never reads and sets every field to 0, an empty string or null;
 * version's constructor sets both strings to "1.0".
 */
using RotorDLL = Rotor.RotorDLL;

namespace VarmepumpsDLL
{
    /// <summary>
    /// All instance state is in the two fields below, so calls on one Rotormodul share the same
    /// RotorDLL object and overwrite the same result holder.
    /// </summary>
    internal class Rotormodul
    {
        /// <summary>
        /// Created once with the Rotormodul and reused for every berakna_rotor call.
        /// </summary>
        RotorDLL rotorberakning = new RotorDLL();
        /// <summary>
        /// berakna_rotor writes only into the nested fields of this holder and never replaces it.
        /// Values from an earlier call therefore stay in any field that a later call does not
        /// write.
        /// </summary>
        Rotorberakning Berakna_rotor;
        /// <summary>
        /// Only T and RH are read from Tilluft_uppstroms_rotor_data, and only V_rho_12 from
        /// Tilluft_nedstroms_rotor_data, while Franluft_uppstroms_rotor_data supplies all three;
        /// anvands is passed through unchanged. The native return value is stored in
        /// Rotorresultat.error instead of being raised, and nothing here checks it, so callers must
        /// inspect that field before relying on the other results.
        /// </summary>
        public Rotorberakning berakna_rotor(Rotordata Rotor_1,
                                        Luft Tilluft_uppstroms_rotor_data,
                                        Luft Tilluft_nedstroms_rotor_data,
                                        Luft Franluft_uppstroms_rotor_data,
                                        bool anvands)
        {
            // Every output is a ref to a field nested inside Berakna_rotor, so rotorDLL writes
            // directly into the holder. The input list must follow rotorDLL's parameters and the
            // ref list its outputs; because nearly all of them are doubles, a misplaced line still
            // compiles. Rotor_1 and Rotor_2 of the holder each receive h_vag and n_veckning,
            // although only the Rotor_1 argument is read as input.
            Berakna_rotor.Rotorresultat.error = rotorberakning.rotorDLL(Tilluft_uppstroms_rotor_data.T, Tilluft_uppstroms_rotor_data.RH, //Ingående värden
                                                Tilluft_nedstroms_rotor_data.V_rho_12,
                                                Franluft_uppstroms_rotor_data.T,
                                                Franluft_uppstroms_rotor_data.RH,
                                                Franluft_uppstroms_rotor_data.V_rho_12,
                                                Rotor_1.d_rotor,
                                                Rotor_1.d_nav,
                                                Rotor_1.h_vag,
                                                Rotor_1.typ,
                                                Rotor_1.struktur,
                                                Rotor_1.C_tryckfall,
                                                Rotor_1.C_verkningsgrad,
                                                Rotor_1.steglos_vallhojd,
                                                Rotor_1.lackageflode,
                                                Rotor_1.renblasningsflode,
                                                anvands,

                                                ref Berakna_rotor.Rotor_1.Berakningsdata.h_vag, //UTDATA BERÄKNINGSDATA
                                                ref Berakna_rotor.Rotor_2.Berakningsdata.h_vag,
                                                ref Berakna_rotor.Rotor_1.Berakningsdata.n_veckning,
                                                ref Berakna_rotor.Rotor_2.Berakningsdata.n_veckning,

                                                ref Berakna_rotor.Rotorresultat.Delta_p_tilluft, //UTDATA ÖVRIGA
                                                ref Berakna_rotor.Rotorresultat.Delta_p_franluft,
                                                ref Berakna_rotor.Rotorresultat.Delta_p_max,
                                                ref Berakna_rotor.Rotorresultat.T_tilluft_nedstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.T_franluft_nedstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode,
                                                ref Berakna_rotor.Rotorresultat.x_tilluft_uppstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.x_tilluft_nedstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.x_franluft_uppstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.x_franluft_uppstroms_rotor_tillaten,
                                                ref Berakna_rotor.Rotorresultat.x_franluft_nedstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode,
                                                ref Berakna_rotor.Rotorresultat.RH_tilluft_nedstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.RH_franluft_nedstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.RH_franluft_uppstroms_rotor_tillaten,
                                                ref Berakna_rotor.Rotorresultat.eta_temperatur_tilluft,
                                                ref Berakna_rotor.Rotorresultat.eta_temperatur_franluft,
                                                ref Berakna_rotor.Rotorresultat.eta_entalpi,
                                                ref Berakna_rotor.Rotorresultat.eta_fukthalt,
                                                ref Berakna_rotor.Rotorresultat.h_tilluft_uppstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.h_tilluft_nedstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.h_franluft_uppstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.h_franluft_nedstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.h_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode,
                                                ref Berakna_rotor.Rotorresultat.V_renblasning_rho_12,
                                                ref Berakna_rotor.Rotorresultat.V_lackage_rho_12,
                                                ref Berakna_rotor.Rotorresultat.C_fukt,
                                                ref Berakna_rotor.Rotorresultat.m_tilluft_uppstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.m_tilluft_uppstroms_rotor_torr,
                                                ref Berakna_rotor.Rotorresultat.m_tilluft_nedstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.m_tilluft_nedstroms_rotor_torr,
                                                ref Berakna_rotor.Rotorresultat.m_franluft_uppstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.m_franluft_uppstroms_rotor_torr,
                                                ref Berakna_rotor.Rotorresultat.m_franluft_nedstroms_rotor,
                                                ref Berakna_rotor.Rotorresultat.m_franluft_nedstroms_rotor_torr,
                                                ref Berakna_rotor.Rotorresultat.m_vatten_hygro,
                                                ref Berakna_rotor.Rotorresultat.m_lackage,
                                                ref Berakna_rotor.Rotorresultat.m_lackage_torr,
                                                ref Berakna_rotor.Rotorresultat.m_renblasning,
                                                ref Berakna_rotor.Rotorresultat.m_renblasning_torr,
                                                ref Berakna_rotor.Rotorresultat.m_tilluft,
                                                ref Berakna_rotor.Rotorresultat.m_tilluft_torr,
                                                ref Berakna_rotor.Rotorresultat.m_franluft,
                                                ref Berakna_rotor.Rotorresultat.m_franluft_torr,
                                                ref Berakna_rotor.Rotorresultat.Q_tilluft_total,
                                                ref Berakna_rotor.Rotorresultat.Q_franluft_total,
                                                ref Berakna_rotor.Rotorresultat.Q_tilluft_exklusive_lackageflode_och_renblasningsflode,
                                                ref Berakna_rotor.Rotorresultat.Q_franluft_exklusive_lackageflode_och_renblasningsflode,
                                                ref Berakna_rotor.Rotorresultat.v_tilluft,
                                                ref Berakna_rotor.Rotorresultat.v_franluft,
                                                ref Berakna_rotor.Rotorresultat.version);

            return Berakna_rotor;
        }

    }


    /// <summary>
    /// Holds the heat-pump and cooling-machine programs' version strings, which are set only by
    /// the int constructor.
    /// </summary>
    public struct version
    {
        public string varmepumpsprogram;
        public string kylmaskinsprogram;
        /// <summary>
        /// The int is not read. Using default(version) or new version() instead leaves both strings
        /// null, so only this constructor produces the "1.0" values.
        /// </summary>
        public version(int i)
        {
            varmepumpsprogram = "1.0";
            kylmaskinsprogram = "1.0";
        }
    }

    /// <summary>
    /// Field names and order match the Rotorresultat ref arguments in berakna_rotor one for one,
    /// ending with version. error is the name that berakna_rotor assigns rotorDLL's return value
    /// to.
    /// </summary>
    public struct Rotorberakningsresultat
    {
        public double Delta_p_tilluft;
        public double Delta_p_franluft;
        public double Delta_p_max;
        public double T_tilluft_nedstroms_rotor;
        public double T_franluft_nedstroms_rotor;
        /// <summary>
        /// Fields ending in _utan_lackageflode_och_renblasningsflode, and the Q fields with
        /// _exklusive_lackageflode_och_renblasningsflode, are separate outputs next to their plain
        /// counterparts; each member of such a pair is filled by its own ref argument in the same
        /// call.
        /// </summary>
        public double T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode;
        public double x_tilluft_uppstroms_rotor;
        public double x_tilluft_nedstroms_rotor;
        public double x_franluft_uppstroms_rotor;
        public double x_franluft_uppstroms_rotor_tillaten;
        public double x_franluft_nedstroms_rotor;
        public double x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode;
        public double RH_tilluft_nedstroms_rotor;
        public double RH_franluft_nedstroms_rotor;
        public double RH_franluft_uppstroms_rotor_tillaten;
        public double eta_temperatur_tilluft;
        public double eta_temperatur_franluft;
        public double eta_entalpi;
        public double eta_fukthalt;
        public double h_tilluft_uppstroms_rotor;
        public double h_tilluft_nedstroms_rotor;
        public double h_franluft_uppstroms_rotor;
        public double h_franluft_nedstroms_rotor;
        public double h_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode;
        public double V_renblasning_rho_12;
        public double V_lackage_rho_12;
        public double C_fukt;
        /// <summary>
        /// The m fields come in pairs with a _torr variant, and each member of a pair has its own
        /// ref argument, so neither is derived from the other on this side.
        /// </summary>
        public double m_tilluft_uppstroms_rotor;
        public double m_tilluft_uppstroms_rotor_torr;
        public double m_tilluft_nedstroms_rotor;
        public double m_tilluft_nedstroms_rotor_torr;
        public double m_franluft_uppstroms_rotor;
        public double m_franluft_uppstroms_rotor_torr;
        public double m_franluft_nedstroms_rotor;
        public double m_franluft_nedstroms_rotor_torr;
        public double m_vatten_hygro;
        public double m_lackage;
        public double m_lackage_torr;
        public double m_renblasning;
        public double m_renblasning_torr;
        public double m_tilluft;
        public double m_tilluft_torr;
        public double m_franluft;
        public double m_franluft_torr;
        public double Q_tilluft_total;
        public double Q_franluft_total;
        public double Q_tilluft_exklusive_lackageflode_och_renblasningsflode;
        public double Q_franluft_exklusive_lackageflode_och_renblasningsflode;
        public double v_tilluft;
        public double v_franluft;
        /// <summary>
        /// Written by rotorDLL through a ref string; the constructor starts it at "" while default
        /// leaves it null.
        /// </summary>
        public string version;
        /// <summary>
        /// Receives rotorDLL's int return value, which berakna_rotor stores here instead of
        /// throwing; the constructor starts it at 0.
        /// </summary>
        public int error;

        /// <summary>
        /// The int is not read. The result differs from default(Rotorberakningsresultat) only in
        /// that version is "" rather than null.
        /// </summary>
        public Rotorberakningsresultat(int i)
        {
            Delta_p_tilluft = 0;
            Delta_p_franluft = 0;
            Delta_p_max = 0;
            T_tilluft_nedstroms_rotor = 0;
            T_franluft_nedstroms_rotor = 0;
            T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode = 0;
            x_tilluft_uppstroms_rotor = 0;
            x_tilluft_nedstroms_rotor = 0;
            x_franluft_uppstroms_rotor = 0;
            x_franluft_uppstroms_rotor_tillaten = 0;
            x_franluft_nedstroms_rotor = 0;
            x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode = 0;
            RH_tilluft_nedstroms_rotor = 0;
            RH_franluft_nedstroms_rotor = 0;
            RH_franluft_uppstroms_rotor_tillaten = 0;
            eta_temperatur_tilluft = 0;
            eta_temperatur_franluft = 0;
            eta_entalpi = 0;
            eta_fukthalt = 0;
            h_tilluft_uppstroms_rotor = 0;
            h_tilluft_nedstroms_rotor = 0;
            h_franluft_uppstroms_rotor = 0;
            h_franluft_nedstroms_rotor = 0;
            h_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode = 0;
            V_renblasning_rho_12 = 0;
            V_lackage_rho_12 = 0;
            C_fukt = 0;
            m_tilluft_uppstroms_rotor = 0;
            m_tilluft_uppstroms_rotor_torr = 0;
            m_tilluft_nedstroms_rotor = 0;
            m_tilluft_nedstroms_rotor_torr = 0;
            m_franluft_uppstroms_rotor = 0;
            m_franluft_uppstroms_rotor_torr = 0;
            m_franluft_nedstroms_rotor = 0;
            m_franluft_nedstroms_rotor_torr = 0;
            m_vatten_hygro = 0;
            m_lackage = 0;
            m_lackage_torr = 0;
            m_renblasning = 0;
            m_renblasning_torr = 0;
            m_tilluft = 0;
            m_tilluft_torr = 0;
            m_franluft = 0;
            m_franluft_torr = 0;
            Q_tilluft_total = 0;
            Q_franluft_total = 0;
            Q_tilluft_exklusive_lackageflode_och_renblasningsflode = 0;
            Q_franluft_exklusive_lackageflode_och_renblasningsflode = 0;
            v_tilluft = 0;
            v_franluft = 0;
            version = "";
            error = 0;
        }
    }

    /// <summary>
    /// Unprefixed fields carry DLLv5's coil inputs under the same names, and o_ fields hold the
    /// matching ref outputs, including _primarySurface, _secondarySurface, _volume and _weight.
    /// </summary>
    public struct CoilData
    {
        public int geometry;
        public int tubesType;
        public int finSpacing;
        public double freeFinSpacing;
        public int finType;
        public int turboFins;
        public int headerValue1;
        public int headerValue2;
        public int circuitsType;
        public int notUsedTubes;
        /// <summary>
        /// length, height, nRows and nCircuits are int here, while DLLv5 takes them as double and
        /// also returns their o_ counterparts as double. An int converts implicitly when passed in,
        /// but storing a double result back into one of these needs an explicit cast that
        /// truncates; for example 1169.6 becomes 1169.
        /// </summary>
        public int length;
        public int height;
        public int nRows;
        public int nCircuits;
        public int headerConfiguration;
        public double o_length;
        public double o_height;
        public double o_nRows;
        public double o_nCircuits;
        public double o_primarySurface;
        public double o_secondarySurface;
        public double o_volume;
        public double o_weight;
        /// <summary>
        /// The int is not read; every field ends at 0, the same as default(CoilData).
        /// </summary>
        public CoilData(int i)
        {
            geometry = 0;
            tubesType = 0;
            finSpacing = 0;
            freeFinSpacing = 0;
            finType = 0;
            turboFins = 0;
            headerValue1 = 0;
            headerValue2 = 0;
            circuitsType = 0;
            notUsedTubes = 0;
            length = 0;
            height = 0;
            nRows = 0;
            nCircuits = 0;
            headerConfiguration = 0;
            o_length = 0;
            o_height = 0;
            o_nRows = 0;
            o_nCircuits = 0;
            o_primarySurface = 0;
            o_secondarySurface = 0;
            o_volume = 0;
            o_weight = 0;
        }

    }

    /// <summary>
    /// Holds DLLv5's run settings under matching names, such as mode, fluid, password, inverse,
    /// timeOutMilliSeconds and checkInput. It also holds the outputs _SHF, _nominalCapacity,
    /// _maxCapacity and _warnings under an o_ prefix.
    /// </summary>
    public struct DesignData
    {
        public int mode;
        public int fluid;
        public double fluidSpecification;
        public double maxAllowFluidPressureDrop;
        public double amsl;
        public double foulingFactor;
        public double safetyFactor;
        public double capacity;
        public double percentageDehumidification;
        public double airProperties;
        public int inverse;
        public int timeOutMilliSeconds;
        public int checkInput;
        /// <summary>
        /// Matches DLLv5's ANSI-marshaled password parameter. The constructor sets it to "", while
        /// default(DesignData) leaves it null, which P/Invoke passes as a null pointer.
        /// </summary>
        public string password;
        public double o_SHF;
        public double o_nominalCapacity;
        public double o_maxCapacity;
        /// <summary>
        /// An int, like DLLv5's ref int _warnings output, whereas the other o_ fields are double.
        /// </summary>
        public int o_warnings;

        /// <summary>
        /// Sets every number to 0 and password to ""; the int is not read.
        /// </summary>
        public DesignData(int i)
        {
            mode = 0;
            fluid = 0;
            fluidSpecification = 0;
            maxAllowFluidPressureDrop = 0;
            amsl = 0;
            foulingFactor = 0;
            safetyFactor = 0;
            capacity = 0;
            percentageDehumidification = 0;
            airProperties = 0;
            inverse = 0;
            timeOutMilliSeconds = 0;
            checkInput = 0;
            password = "";
            o_SHF = 0;
            o_nominalCapacity = 0;
            o_maxCapacity = 0;
            o_warnings = 0;
        }
    }
    
    /// <summary>
    /// Holds DLLv5's air-side values: the five unprefixed fields are inputs, and each o_ field
    /// mirrors a ref output, including _airPressure and _headerPressureDrop. Each of the five
    /// inputs has an o_ twin, such as airFlowRate and o_airFlowRate, because DLLv5 both takes and
    /// returns that quantity.
    /// </summary>
    public struct AirData2
    {
        public double airFlowRate;
        public double airVelocity;
        public double airInletTemperature;
        public double airInletHumidity;
        public double airOutletTemperature;
        public double o_airFlowRate;
        public double o_airVelocity;
        public double o_airInletTemperature;
        public double o_airInletHumidity;
        public double o_airOutletTemperature;
        public double o_airOutletHumidity;
        public double o_airPressureDrop;
        public double o_condensedWater;
        public double o_airPressure;
        public double o_headerPressureDrop;
        public double o_airMassFlowRate;
        public double o_inletWaterOnAir;
        public double o_outletWaterOnAir;
        /// <summary>
        /// The int is not read; all eighteen fields start at 0, the same as default(AirData2).
        /// </summary>
        public AirData2(int i)
        {
            airFlowRate = 0;
            airVelocity = 0;
            airInletTemperature = 0;
            airInletHumidity = 0;
            airOutletTemperature = 0;
            o_airFlowRate = 0;
            o_airVelocity = 0;
            o_airInletTemperature = 0;
            o_airInletHumidity = 0;
            o_airOutletTemperature = 0;
            o_airOutletHumidity = 0;
            o_airPressureDrop = 0;
            o_condensedWater = 0;
            o_airPressure = 0;
            o_headerPressureDrop = 0;
            o_airMassFlowRate = 0;
            o_inletWaterOnAir = 0;
            o_outletWaterOnAir = 0;
        }
    }

    /// <summary>
    /// Holds DLLv5's fluid-side inputs, including the user-defined fluid name and four property
    /// values, and o_ fields for the fluid outputs, among them the returned property values
    /// o_fluidSpecificHeat through o_fluidConductivity. tCondensation is an input only and has no
    /// o_ field, because DLLv5 has no matching output.
    /// </summary>
    public struct FluidData
    {
        public double fluidInletTemperature;
        public double fluidOutletTemperature;
        public double fluidSuperheating;
        public double fluidSubcooling;
        public double tEvaporationOrCondensation;
        public double fluidFlowRate;
        public double tCondensation;
        /// <summary>
        /// Passed to DLLv5 as an ANSI string. The constructor sets it to "", while
        /// default(FluidData) leaves it null.
        /// </summary>
        public string userDefinedFluidName;
        public double userDefinedFluidSpecificHeat;
        public double userDefinedFluidSpecificWeight;
        public double userDefinedFluidViscosity;
        public double userDefinedFluidConductivity;
        public double o_fluidInletTemperature;
        public double o_fluidOutletTemperature;
        public double o_fluidSuperheating;
        public double o_fluidSubcooling;
        public double o_tEvaporationOrCondensation;
        public double o_fluidFlowRate;
        public double o_fluidVelocity;
        public double o_fluidPressureDrop;
        public double o_fluidMassFlowRate;
        public double o_evaporationOrCondensationPressure;
        public double o_fluidSpecificHeat;
        public double o_fluidSpecificWeight;
        public double o_fluidViscosity;
        public double o_fluidConductivity;
        public double o_reynoldsNumber;
        public double o_inletVaporFraction;
        /// <summary>
        /// The int is not read; every number starts at 0 and userDefinedFluidName at "".
        /// </summary>
        public FluidData(int i)
        {
            fluidInletTemperature = 0;
            fluidOutletTemperature = 0;
            fluidSuperheating = 0;
            fluidSubcooling = 0;
            tEvaporationOrCondensation = 0;
            fluidFlowRate = 0;
            tCondensation = 0;
            userDefinedFluidName = "";
            userDefinedFluidSpecificHeat = 0;
            userDefinedFluidSpecificWeight = 0;
            userDefinedFluidViscosity = 0;
            userDefinedFluidConductivity = 0;
            o_fluidInletTemperature = 0;
            o_fluidOutletTemperature = 0;
            o_fluidSuperheating = 0;
            o_fluidSubcooling = 0;
            o_tEvaporationOrCondensation = 0;
            o_fluidFlowRate = 0;
            o_fluidVelocity = 0;
            o_fluidPressureDrop = 0;
            o_fluidMassFlowRate = 0;
            o_evaporationOrCondensationPressure = 0;
            o_fluidSpecificHeat = 0;
            o_fluidSpecificWeight = 0;
            o_fluidViscosity = 0;
            o_fluidConductivity = 0;
            o_reynoldsNumber = 0;
            o_inletVaporFraction = 0;
        }
    }

    public struct Batteriiterationsresultat
    {
        public double P_batteri;
        public double P_onskad;
        public double T;
        public double RH;
        public double T_forangning_kondensering;
        public double T_forangning;
        public double T_kondensering;
        public double Delta_T_hetgasoverhettning;
        public string batterikod;

        public Batteriiterationsresultat(int i)
        {
            P_batteri = 0;
            P_onskad = 0;
            T = 0;
            RH = 0;
            T_forangning_kondensering = 0;
            T_forangning = 0;
            T_kondensering = 0;
            Delta_T_hetgasoverhettning = 0;
            // Set to null, unlike the "" used for the string fields of the other structs, so code
            // reading batterikod must allow for null. This also makes the constructor's result
            // identical to default(Batteriiterationsresultat).
            batterikod = null;
        }
    }

    /// <summary>
    /// Has T, RH and V_rho_12, the same member names that berakna_rotor reads from its arguments,
    /// but those parameters are of type Luft. x_saturated_luft, x and Delta_x are independent
    /// fields here; the struct derives none of them from another.
    /// </summary>
    public struct Air
    {

        public double T;
        public double x_saturated_luft;
        public double x;
        public double Delta_x;
        public double RH;
        public double h;
        public double rho;
        public double m;
        public double m_torr;
        public double V;
        public double V_rho_12;

        /// <summary>
        /// The int is not read; all eleven fields are 0, the same as default(Air).
        /// </summary>
        public Air(int i)
        {
            T = 0;
            x_saturated_luft = 0;
            x = 0;
            Delta_x = 0;
            RH = 0;
            h = 0;
            rho = 0;
            m = 0;
            m_torr = 0;
            V = 0;
            V_rho_12 = 0;
        }
    }
}
