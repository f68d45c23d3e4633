/*
 * Holds the inputs of several operations as plain mutable objects. Each class copies its
 * constructor arguments one to one into public fields, with no validation, defaults or behaviour
 * of its own. Units and ranges are not enforced here. Because the fields stay public and writable,
 * an instance can still be changed after construction, so every reader sees whatever was last
 * assigned.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using System;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Fields are public, so callers read them directly rather than through properties.
    /// </summary>
    public class MillingCalibrationParams
    {
        public double m_dbCircumference;
        public double m_dbStartX;
        public double m_dbStepSize;
        public UInt32 m_uiNrOfPartsToMill;

        public MillingCalibrationParams(double u_dbCircumference, double u_dbStartX, double u_dbStepSize, int u_inNrOfPartsToMill)
        {
            this.m_dbCircumference = u_dbCircumference;
            this.m_dbStartX = u_dbStartX;
            this.m_dbStepSize = u_dbStepSize;
            // The part count arrives as a signed int and is stored as UInt32 through a plain cast,
            // with no range check before it.
            this.m_uiNrOfPartsToMill = (uint)u_inNrOfPartsToMill;
        }
    }

    public class TestAxisParams
    {
        public double m_dbTotalLength;
        public double m_dbInitialAdvance;
        public double m_dbFinalAdvance;
        public bool m_boReferenceFirst;
        public EAxisSpeed m_eAxisSpeed;
        public UInt32 m_uiCylces;
        public UInt32 m_uiDelay;

        /// <summary>
        /// The delay argument comes before the cycle count, unlike the field order. Both are
        /// UInt32, so swapping them at a call site still compiles.
        /// </summary>
        public TestAxisParams(double u_dbTotalLength, double u_dbInitialAdvance, double u_dbFinalAdvance, bool u_boReferenceFirst, EAxisSpeed u_eAxisSpeed, UInt32 u_uiDelay, UInt32 u_uiCylces)
        {
            this.m_dbTotalLength = u_dbTotalLength;
            this.m_dbInitialAdvance = u_dbInitialAdvance;
            this.m_dbFinalAdvance = u_dbFinalAdvance;
            this.m_boReferenceFirst = u_boReferenceFirst;
            this.m_eAxisSpeed = u_eAxisSpeed;
            this.m_uiDelay = u_uiDelay;
            this.m_uiCylces = u_uiCylces;
        }
    }

    public class AutoPowerLimitParams
    {
        public double m_dbCircumference;
        public double m_dbThickness;
        public double m_dbSpeed;
        public double m_dbRes;
        public double m_dbStartX;
        public double m_dbStartY;
        public double m_dbWidth;
        public double m_dbHeight;
        public double m_dbSpacingY;
        public double m_dbPowerLimit;

        /// <summary>
        /// All ten doubles are passed by position in the same order as the fields, so a call must
        /// list them in exactly this sequence.
        /// </summary>
        public AutoPowerLimitParams(double u_dbCircumference, double u_dbThickness, double u_dbSpeed, double u_dbRes, double u_dbStartX, double u_dbStartY, double u_dbWidth, double u_dbHeight, double u_dbSpacingY, double u_dbPowerLimit)
        {
            m_dbCircumference = u_dbCircumference;
            m_dbThickness = u_dbThickness;
            m_dbSpeed = u_dbSpeed;
            m_dbRes = u_dbRes;
            m_dbStartX = u_dbStartX;
            m_dbStartY = u_dbStartY;
            m_dbWidth = u_dbWidth;
            m_dbHeight = u_dbHeight;
            m_dbSpacingY = u_dbSpacingY;
            m_dbPowerLimit = u_dbPowerLimit;
        }
    }

    public class UVLampTestParams
    {
        public double m_dbDesiredIntensityPercent;
        public int m_inTimeMSec;

        public UVLampTestParams(double u_dbDesiredIntensityPercent, int u_inTimeMSec)
        {
            m_dbDesiredIntensityPercent = u_dbDesiredIntensityPercent;
            m_inTimeMSec = u_inTimeMSec;
        }
    }

    public class MeasurePrintformParams
    {
        public int m_inNrOfRows;
        public double m_dbStartOffset;
        public double m_dbTolerance;
        /// <summary>
        /// Mode and alignment are raw ints with no enum or check here, so their valid values are
        /// set only by whatever code reads them.
        /// </summary>
        public int m_inMode;
        public int m_inMeasureAlign;
        public bool m_boInformSMS;

        public MeasurePrintformParams(int u_inNrOfRows, double u_dbStartOffset, double u_dbTolerance, int u_inMode, int u_inMeasureAlign, bool u_boInformSMS)
        {
            m_inNrOfRows = u_inNrOfRows;
            m_dbStartOffset = u_dbStartOffset;
            m_dbTolerance = u_dbTolerance;
            m_inMode = u_inMode;
            m_inMeasureAlign = u_inMeasureAlign;
            m_boInformSMS = u_boInformSMS;
        }
    }
}
