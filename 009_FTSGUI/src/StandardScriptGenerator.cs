/*
 * Builds a script that steps an OSA through four sensitivity modes, acquires one spectrum after
 * each mode change, and then loops.
 */
using FTSCommon;
using FTSScripting;

namespace FTSGUI
{
    public class StandardScriptGenerator
    {
        public StandardScriptGenerator()
        {

        }

        public FTSScript GetPulsedMeasurementScript(FTSGUIMainUserInterface gui,OSADevice osa)
        {
            FTSScript script = new FTSScript();
            // Each mode change is followed by an acquisition, so each spectrum is taken in the
            // mode set just before it.
            script.m_commands.AddLast(new OP_SetSensitivityMode(osa, (ushort)OSADevice.SensitivityCommandType.MODE_LOW_RESOLUTION));
            script.m_commands.AddLast(new OP_AcquireSingleSpectrum(osa, gui));
            script.m_commands.AddLast(new OP_SetSensitivityMode(osa, (ushort)OSADevice.SensitivityCommandType.MODE_MID_RESOLUTION));
            script.m_commands.AddLast(new OP_AcquireSingleSpectrum(osa, gui));
            script.m_commands.AddLast(new OP_SetSensitivityMode(osa, (ushort)OSADevice.SensitivityCommandType.MODE_HIGH_RESOLUTION));
            script.m_commands.AddLast(new OP_AcquireSingleSpectrum(osa, gui));
            script.m_commands.AddLast(new OP_SetSensitivityMode(osa, (ushort)OSADevice.SensitivityCommandType.MODE_HIGH_SENSITIVITY));
            script.m_commands.AddLast(new OP_AcquireSingleSpectrum(osa, gui));
            // Points back to the first command, so the cycle repeats until a step throws, such as
            // an acquisition error ending the script.
            script.m_commands.AddLast(new OP_Continue(script));
            return script;
        }
    }

    public class AcquisitionController
    {
        public AcquisitionController()
        {

        }
    }
}
